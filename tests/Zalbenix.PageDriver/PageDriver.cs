using System;
using System.Linq;
using System.Windows.Forms;
using Rendazo.Zalbenix;

// Plays the script of the page zalbenix.exe shows (the browser stand-in runs none): starts the
// main form with the request given as first argument, as Program.Main does, and once the page is
// loaded makes each call "plugin|function|flag|param" into window.external, printing the results.
// "click|text" is a user's click on the button of that text once a window shows it (a question the
// next call asks, or the offline wizard's buttons).
public static class PageDriver
{
    [STAThread]
    public static int Main(string[] args)
    {
        var form = new FormZalbenix();
        int next = 0;
        var timer = new Timer { Interval = 1500 };
        timer.Tick += (s, e) =>
        {
            if (++next < args.Length)
            {
                string[] call = args[next].Split(new[] { '|' }, 4);
                if (call[0] == "click")
                {
                    var click = new Timer { Interval = 300 };
                    click.Tick += (s2, e2) =>
                    {
                        Button button = Application.OpenForms.Cast<Form>().Select(f => Find(f, call[1])).FirstOrDefault(b => b != null);
                        if (button == null) return;
                        click.Stop();
                        Console.WriteLine("click " + call[1]);
                        button.PerformClick();
                    };
                    click.Start();
                    return;
                }
                int result = form.InvokeExternalAction(call[0], call[1], int.Parse(call[2]), call.Length > 3 ? call[3] : string.Empty);
                Console.WriteLine("call {0} => {1} ExitCode {2}", args[next], result, Environment.ExitCode);
                Console.WriteLine("data " + form.GetExternalData());
            }
            else
            {
                timer.Stop();
                // what the page shows now (the form's document)
                var doc = typeof(FormZalbenix).GetField("IMainDocument", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form) as mshtml.IHTMLDocument2;
                if (doc != null && doc.body != null)
                    Console.WriteLine("page " + doc.location.href + " " + doc.body.outerHTML.Replace("\n", " "));
                // the calls are played; the program ends as its window would: with its exit code
                Console.WriteLine("exit " + Environment.ExitCode);
                Environment.Exit(Environment.ExitCode);
            }
        };
        form.Shown += (s, e) => timer.Start();
        Application.Run(form);
        return Environment.ExitCode;
    }

    static Button Find(Control parent, string text)
    {
        foreach (Control c in parent.Controls)
        {
            Button button = c is Button && c.Visible && c.Text == text ? (Button)c : Find(c, text);
            if (button != null) return button;
        }
        return null;
    }
}

/*
 * Reads one XML request from standard input and picks a loyalty target by the name of the root's
 * first child. It runs that target with the transaction name and the field values found beneath,
 * and writes the result to standard output. Any exception instead writes its message to standard
 * error and sets exit code 1.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using VELSAFEN.Web.Scraper;

namespace LoyaltyConsole
{
	class Program
	{
		static void Main(string[] args)
		{
			try
			{
				string fields;
				using (StreamReader reader = new StreamReader(Console.OpenStandardInput(), Encoding.Default))
				{
					fields = reader.ReadToEnd();
				}
				
				XmlDocument document = new XmlDocument();
				document.LoadXml(fields);
				
				Transaction transaction = new Transaction();
				Hashtable fieldList = new Hashtable();

                // Expected shape: root, then the target element, then the transaction element,
                // then a container whose child elements are the fields.
                transaction.Name = document.DocumentElement.FirstChild.FirstChild.Name;

				// parse fields
                foreach (XmlElement node in document.DocumentElement.FirstChild.FirstChild.FirstChild.ChildNodes)
                {
                    // Hashtable.Add throws on a repeated element name, so duplicate fields end in
                    // the catch block.
                    fieldList.Add(node.Name, node.InnerText);
                }

                // find the right program and run it
                Target program = LoyaltyPrograms.GetTarget(document.DocumentElement.FirstChild.Name);
                string result = program.Execute(transaction, fieldList);

                // return the results
                using (StreamWriter writer = new StreamWriter(Console.OpenStandardOutput(), Encoding.Default))
                {
                    writer.Write(result);
                }
			}
			catch (Exception ex) 
			{
                using (StreamWriter writer = new StreamWriter(Console.OpenStandardError(), Encoding.Default))
                {
                    writer.Write(ex.Message);
                }
				Environment.ExitCode = 1;
			}
		}
	}
}

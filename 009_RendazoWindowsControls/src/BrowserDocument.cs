using System;
using System.Reflection;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// CyleVel's view of the page in the attached browser object, with the HtmlDocument members
	/// CyleVel and its hosts call. Commands and scripts go to the document by late binding, as
	/// WinForms' HtmlDocument sends them to IE's document; a document without them (no script
	/// engine) throws.
	/// </summary>
	public class BrowserDocument {
		private readonly object m_domDocument;

		public BrowserDocument(object domDocument) {
			m_domDocument = domDocument;
		}

		public object DomDocument {
			get { return m_domDocument; }
		}

		public BrowserElement Body {
			get { return new BrowserElement(Late(m_domDocument, "body", BindingFlags.GetProperty)); }
		}

		public object InvokeScript(string scriptName, params object[] args) {
			object script = Late(m_domDocument, "Script", BindingFlags.GetProperty);
			return Late(script, scriptName, BindingFlags.InvokeMethod, args);
		}

		public object InvokeScript(string scriptName) {
			return InvokeScript(scriptName, new object[0]);
		}

		public bool ExecCommand(string command, bool showUI, object value) {
			return Convert.ToBoolean(Late(m_domDocument, "execCommand", BindingFlags.InvokeMethod, command, showUI, value));
		}

		internal static object Late(object target, string name, BindingFlags flags, params object[] args) {
			return target.GetType().InvokeMember(name, flags, null, target, args);
		}
	}

	public class BrowserElement {
		private readonly object m_domElement;

		public BrowserElement(object domElement) {
			m_domElement = domElement;
		}

		public object DomElement {
			get { return m_domElement; }
		}

		public void Focus() {
			BrowserDocument.Late(m_domElement, "focus", BindingFlags.InvokeMethod);
		}
	}
}

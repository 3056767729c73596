/*
 * Event data for an external action tied to a RendazoRegistrationControl page: the constructor
 * fixes the page and action kind, while handlers report back through Success and ActionParamOut.
 */
using System;
namespace Rendazo.Windows.Controls
{
	public class PelreLinEventArgs : EventArgs
	{
		private RendazoRegistrationControl.PageType m_pageType = RendazoRegistrationControl.PageType.PageNone;
		private RendazoRegistrationControl.ExternActionType m_actionType = RendazoRegistrationControl.ExternActionType.None;
		private object m_actionParamIn = null;
		/// <summary>
		/// Stays null until a handler assigns a result, since the constructor never sets it.
		/// </summary>
		private object m_actionParamOut = null; 
		/// <summary>
		/// Starts true, so the action counts as succeeded unless a handler sets it false.
		/// </summary>
		private bool m_success = true;

		public PelreLinEventArgs(RendazoRegistrationControl.PageType pageType, RendazoRegistrationControl.ExternActionType actionType, object actionParam)
		{
			m_pageType = pageType;
			m_actionType = actionType;
			m_actionParamIn = actionParam;
		}

		public bool Success
		{
			get { return m_success; }
			set { m_success = value; }
		}
		public RendazoRegistrationControl.PageType PageType
		{
			get { return m_pageType; }
		}
		public RendazoRegistrationControl.ExternActionType ActionType
		{
			get { return m_actionType; }
		}

		public object ActionParamIn
		{
			get { return m_actionParamIn; }
			set { m_actionParamIn = value; }
		}

		public object ActionParamOut
		{
			get { return m_actionParamOut; }
			set { m_actionParamOut = value; }
		}
	}
}

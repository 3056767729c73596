namespace Rendazo.LorleVan
{
	using System;
	using System.Threading;

	/// <summary>
	/// class for PluginPing etc.
	/// </summary>
	public static class PluginPing
	{
    #region Events

		public delegate void OnActionDelegate();
		public static event OnActionDelegate OnAction;

    #endregion

		#region Methods

		private static void DoAction()
		{
			if( OnAction != null)
				OnAction();
		}

    #endregion

    #region Public Methods

		/// <summary>
		/// use from outside to start OnAction-Event
		/// </summary>
		public static void StartAction()
		{
			m_busy = true;
			// The loop runs on the calling thread until Cancel is set or an exception occurs, so
			// it should be started on a worker thread.
			while( ! m_cancel  )
			{
				try
				{
					// With the default of 10000 ms, subscribers are signalled about every ten
					// seconds, plus the time the handlers themselves take.
					if( m_pingFrequency >= 0 )
					{
						Thread.Sleep(m_pingFrequency);
						DoAction();
					}
					else
						Thread.Sleep(-1);

				}
				catch (Exception)
				{
					// Any exception, including one thrown by a handler, ends the loop rather than
					// retrying.
					m_cancel = true;
				}
			}
			// Busy is reset only when the loop exits, so Cancel takes effect only after the
			// current sleep ends.
			m_busy = false;
		}

    #endregion

    #region Properties

    /// <summary>
    /// prop for ping - frequency
    /// </summary>
		private static int PingFrequency
		{
			get{return m_pingFrequency;}
			set{m_pingFrequency = value;}
		}

		private static int m_pingFrequency = 10000;

		/// <summary>
		/// prop for cancel
		/// </summary>
		public static bool Cancel
		{
			get{return m_cancel;}
			set{m_cancel = value;}
		}

		/// <summary>
		/// Volatile so that a Cancel set from another thread is seen by the running loop.
		/// </summary>
		private static volatile bool  m_cancel = false;

		/// <summary>
		/// prop for busy status
		/// </summary>
		public static bool Busy
		{
			get{return m_busy;}
		}

		private static bool m_busy = false;

    #endregion

	} // class PluginPing

}

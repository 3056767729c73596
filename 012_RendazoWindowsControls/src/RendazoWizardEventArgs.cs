using System;
using System.Windows.Forms;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// EventArgs for the OnNextClick and OnPrevClick events in the RendazoWizardControl class.
	/// </summary>
    public class RendazoWizardEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor stores the values as given and does not check that firstPage, lastPage
        /// and selectedIndex agree with pageCount.
        /// </summary>
        private Button m_pressedButton = null;
        private bool m_lastPage;
        private bool m_firstPage;
        private int m_pageIndex;
        private int m_pageCount;
        /// <summary>
        /// Defaults to true, so a page counts as completed unless a handler sets Success to false.
        /// </summary>
        private bool m_success = true;

		/// <summary>
		/// EventArgs constructor.
		/// </summary>
		/// <param name="pressedButton"></param>
		/// <param name="firstPage"></param>
		/// <param name="lastPage"></param>
		/// <param name="selectedIndex"></param>
		/// <param name="pageCount"></param>
        public RendazoWizardEventArgs(Button pressedButton, bool firstPage, bool lastPage, int selectedIndex, int pageCount)
        {
            this.m_firstPage = firstPage;
            this.m_lastPage = lastPage;
            // Stored as given; whether it counts from zero depends on the caller.
            this.m_pageIndex = selectedIndex;
            this.m_pageCount = pageCount;
            this.m_pressedButton = pressedButton;
        }

		/// <summary>
		/// Returns the button control element whick was pressed by the user.
		/// </summary>
        public Button PressedButton
        {
            get
            {
                return m_pressedButton;
            }
        }

		/// <summary>
		/// Returns true if the last wizard page is displayed.
		/// </summary>
        public bool LastPage
        {
            get
            {
                return m_lastPage;
            }
        }

		/// <summary>
		/// Returns true, if the first wizard page is displayed.
		/// </summary>
        public bool FirstPage
        {
            get
            {
                return m_firstPage;
            }
        }

		/// <summary>
		/// Returns the page count of the wizard.
		/// </summary>
        public int PageCount
        {
            get
            {
                return m_pageCount;
            }
        }

		/// <summary>
		/// Returns the index number of the wizard page.
		/// </summary>
        public int PageIndex
        {
            get
            {
                return m_pageIndex;
            }
        }

		/// <summary>
		/// Sets and returns true or false, depending on if the page is completed succesfully.
		/// </summary>
        public bool Success
        {
            get
            {
                return m_success;
            }
            // Handlers set this to report whether the current page was completed; the wizard reads
            // it after raising the event.
            set
            {
                m_success = value;
            }
        }
    }
}

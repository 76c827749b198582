/*
 * Shows a caption and HTML content in an embedded browser and returns DialogResult.Yes when the
 * user closes it with the "not today" box ticked. On Load the form navigates to a blank page; once
 * that document completes, the caption and body HTML are applied, because the Document exists only
 * after navigation.
 */
using System;
using System.Windows.Forms;

namespace MiraRa {
    public partial class frmDesignPopup : Form {
        private string mCaption;
        private string mContent;
        public frmDesignPopup(string Caption, string Content) {
            mCaption = Caption;
            mContent = Content;
            InitializeComponent();
        }

        private void frmDesignPopup_Load(object sender, EventArgs e) {
            webContent.Navigate("about:blank");
        }

        private void frmDesignPopup_FormClosing(object sender, FormClosingEventArgs e) {
        }

        private void webContent_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            this.Text = mCaption;
            webContent.Document.Body.InnerHtml = mContent;
            
        }

        /// <summary>
        /// Without the tick, DialogResult keeps its default, and the caller does not treat it as
        /// hiding for today.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            if (chkNotToday.Checked) {
                DialogResult = DialogResult.Yes;
            }
            Close();
        }
    }
}

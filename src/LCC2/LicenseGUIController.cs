using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCC2
{
    /// <summary>
    /// Shows one license: its texts are drawn into Image, above the background that its
    /// LicenseGUIMainFormController draws. inLicenseGUIMainFormController may be null where the
    /// license is only shown.
    /// </summary>
    public class LicenseGUIController : PictureBox
    {
        protected LicenseGUIMainFormController m_LicenseGUIMainFormController;
        protected unsafe LicenseDescription* m_ThisLicense;
        protected bool m_IsThisLicenseActivated;

        public unsafe LicenseGUIController(LicenseGUIMainFormController inLicenseGUIMainFormController, LicenseDescription* inThisLicense, bool inIsThisLicenseActivated)
        {
            m_LicenseGUIMainFormController = inLicenseGUIMainFormController;
            m_ThisLicense = inThisLicense;
            m_IsThisLicenseActivated = inIsThisLicenseActivated;
            this.Height = (int)this.getControlHeight();
            this.Margin = new Padding(0);
            this.SizeChanged += new EventHandler(this.event_SizeChanged);
        }

        /// <summary>
        /// The control for inThisLicense: a CollectionLicenseGUIController for a bundle.
        /// </summary>
        public static unsafe LicenseGUIController create(LicenseGUIMainFormController inLicenseGUIMainFormController, LicenseDescription* inThisLicense)
        {
            if (inThisLicense->amountOfElements > 0)
                return new CollectionLicenseGUIController(inLicenseGUIMainFormController, inThisLicense, inThisLicense->activated);
            return new LicenseGUIController(inLicenseGUIMainFormController, inThisLicense, inThisLicense->activated);
        }

        /// <summary>
        /// Height of one license row.
        /// </summary>
        public virtual float getControlHeight()
        {
            return 40;
        }

        /// <summary>
        /// Writes the license's name and state into a fresh Image as wide as the control.
        /// </summary>
        public unsafe virtual void writeTextsAgain(bool inSelected)
        {
            if (this.Image != null)
            {
                this.Image.Dispose();
            }
            this.Image = new Bitmap(this.Width, (int)this.getControlHeight());

            using (Graphics lDrawGraphics = Graphics.FromImage(this.Image))
            using (Font lNameFont = new Font("Microsoft Sans Serif", 9, FontStyle.Bold))
            using (Font lStateFont = new Font("Microsoft Sans Serif", 8))
            using (SolidBrush lNameBrush = new SolidBrush(inSelected ? Color.DarkBlue : Color.Black))
            {
                lDrawGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                lDrawGraphics.DrawString(new string(m_ThisLicense->name), lNameFont, lNameBrush, 10, 12);
                lDrawGraphics.DrawString(m_IsThisLicenseActivated ? "activated" : "not activated", lStateFont, Brushes.Gray, this.Width - 100, 13);
            }
        }

        private void event_SizeChanged(object sender, EventArgs e)
        {
            writeTextsAgain(m_LicenseGUIMainFormController != null && m_LicenseGUIMainFormController.m_Selected);
        }
    }
}

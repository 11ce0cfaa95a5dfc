/*
 * Redraws the background of a collection license panel from the main-form side. It replaces the
 * base resize painting with a fresh bitmap sized by the panel's computed height. The selection
 * image is drawn first when the panel is selected and not being dragged, then one mainbar strip
 * per element, then a light gray bottom border. It casts m_LicenseGUIController to
 * CollectionLicenseGUIController for the count and strip image, so that controller must be of that
 * type or the casts throw InvalidCastException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LCC2
{
    public class CollectionLicenseGUIMainFormController : LicenseGUIMainFormController
    {
        public unsafe CollectionLicenseGUIMainFormController(FormWhichCanHaveELicensersAndLicenses inFormWhichCanHaveELicensersAndLicenses, LicenseDescription* inThisLicense, ELicenserGUIController inSuperiorELicenser, string inRealSerial)
            : base(inFormWhichCanHaveELicensersAndLicenses, inThisLicense, inSuperiorELicenser, inRealSerial)
        {
        }

        protected override void event_Resize(object sender, EventArgs e)
        {
            uint lSlushCounter;
            SolidBrush lMyBrush;
            Graphics lDrawGraphics;
            Color lSlushColor;

            // BackgroundImg

            if (this.m_LicenseGUIController.BackgroundImage != null)
            {
                this.m_LicenseGUIController.BackgroundImage.Dispose();
            }

            {
                // This one height sizes the bitmap and places the border, while the selection
                // image is scaled to the control's current Height.
                int lHeight = (int)this.m_LicenseGUIController.getControlHeight();

                this.m_LicenseGUIController.BackgroundImage = (Image)new Bitmap(this.m_LicenseGUIController.Width, lHeight);

                lDrawGraphics = Graphics.FromImage(this.m_LicenseGUIController.BackgroundImage);
                lDrawGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                lMyBrush = new SolidBrush(Color.Black);

                // BackgroundImg (re-)drawing

                if (this.m_Selected == true && this.m_DragStarted == false)
                {
                    // Drawn before the strips so the strips lie on top of the selection highlight.
                    lDrawGraphics.DrawImage(this.m_BackgroundIfSelected, 0, 0, this.m_LicenseGUIController.Width, this.m_LicenseGUIController.Height);
                }

                // BackgroundImg/"MainBar" ^= "Licenser by License underlay" for Licenser (child's for Collections)

                for (lSlushCounter = 0; lSlushCounter < ((CollectionLicenseGUIController)this.m_LicenseGUIController).getAmountOfElements(); lSlushCounter++)
                {
                    double lOuterPosToWrite = (double)lSlushCounter * 25;

                    // This uses the same x 58 and 25*i+39 row positions as the panel's own resize
                    // painting, so both give the same layout.
                    lDrawGraphics.DrawImage(((CollectionLicenseGUIController)this.m_LicenseGUIController).getCollectionLicenseUnderlayImageMainbar(), 58, (int)(lOuterPosToWrite + 39), this.m_LicenseGUIController.Width - 58, 21);
                }

                // For example, 2 elements give a height of 90, so the border is drawn at y 89.
                lSlushColor = Color.LightGray;
                // Line runs along the last pixel row of the bitmap.
                Pen lSlushPen = new Pen(lSlushColor);
                lDrawGraphics.DrawLine(lSlushPen, 0, lHeight - 1, this.m_LicenseGUIController.Width, lHeight - 1);
                lSlushPen.Dispose();
                // /BackgroundImg (re-)drawing
            }

            // release
            lDrawGraphics.Dispose();
            lMyBrush.Dispose();
            // /BackgroundImg
        }
    }
}

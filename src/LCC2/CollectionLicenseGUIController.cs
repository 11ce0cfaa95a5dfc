/*
 * Shows one collection license as a panel listing its element names, copied out of an unmanaged
 * LicenseDescription when the panel is built. The panel is 25 pixels tall per element plus 40, and
 * every row uses the same geometry, with row i starting at y = 25*i + 39. Resizing rebuilds the
 * background bitmap with a mainbar strip for each row. writeTextsAgain paints a rounding image,
 * the element name and a connecting vertical line onto the control's Image after the base texts.
 * Dispose(true) drops the held images and names before base disposal.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace LCC2
{
    public class CollectionLicenseGUIController : LicenseGUIController
    {
        protected Image m_CollectionLicenseUnderlayImageRounding;
        protected Image m_CollectionLicenseUnderlayImageMainbar;

        /// <summary>
        /// Copied from the description; it sets the array length, the panel height and the row
        /// count of every drawing loop.
        /// </summary>
        protected uint m_AmountOfElements;

        protected string[] m_Elements;



        /// <summary>
        /// The description pointer must be valid during construction; each element entry becomes a
        /// managed string, so this class reads the pointer only here.
        /// </summary>
        public unsafe CollectionLicenseGUIController(LicenseGUIMainFormController inLicenseGUIMainFormController, LicenseDescription* inThisLicense, bool inIsThisLicenseActivated)
            : base(inLicenseGUIMainFormController, inThisLicense, inIsThisLicenseActivated)
        {
            this.m_AmountOfElements = inThisLicense->amountOfElements;
            this.m_Elements = new string[this.m_AmountOfElements];
            for (uint lCounter = 0; lCounter < this.m_AmountOfElements; lCounter++)
                this.m_Elements[lCounter] = new string(inThisLicense->elements[lCounter]);
            this.m_CollectionLicenseUnderlayImageRounding = (Image)LCC2WinResourceManager.getObject("CollectionLicenseUnderlayImageRounding");
            this.m_CollectionLicenseUnderlayImageMainbar = (Image)LCC2WinResourceManager.getObject("CollectionLicenseUnderlayImageMainbar");
            // The handler is attached before Height is set, so that assignment can raise Resize
            // and build the first background bitmap.
            this.Resize += new EventHandler(this.event_Resize);
            this.Height = (int)this.getControlHeight();
        }

        /// <summary>
        /// Only nulls the fields so the names and images can be collected; Dispose(true) calls it.
        /// </summary>
        private void clearReferences()
        {
            this.m_CollectionLicenseUnderlayImageMainbar = null;
            this.m_CollectionLicenseUnderlayImageRounding = null;
            this.m_Elements = null;
        }

        /// <summary>
        /// For example, 3 elements give 3*25+40 = 115 pixels, and 0 elements give 40.
        /// </summary>
        public override float getControlHeight()
        {
            return (float)(((double)this.m_AmountOfElements * 25) + 40); 
        }

        public uint getAmountOfElements()
        {
            return this.m_AmountOfElements;
        }
        public Image getCollectionLicenseUnderlayImageMainbar()
        {
            return this.m_CollectionLicenseUnderlayImageMainbar;
        }

        public override void writeTextsAgain(bool inSelected)
        {
            base.writeTextsAgain(inSelected);

            Graphics lDrawGraphics;
            Font lMyFont;
            SolidBrush lMyBrush;
            Pen lSlushPen;

            lSlushPen = new Pen(Color.FromArgb(26, 0, 0, 0), 3);

            lMyFont = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            lMyBrush = new SolidBrush(Color.Black);

            lDrawGraphics = System.Drawing.Graphics.FromImage(this.Image);
            lDrawGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            lDrawGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;


            for (uint lOuterCounter = 0; lOuterCounter < this.m_AmountOfElements; lOuterCounter++)
            {
                double lOuterPosToWrite = (double)lOuterCounter * 25;  // 25 is a slush height for font-size 9 and "Microsoft Sans Serif"

                // The rounding image covers x 22 to 58, and event_Resize starts each mainbar strip
                // at x 58, so together they form one continuous row background.
                lDrawGraphics.DrawImage(this.m_CollectionLicenseUnderlayImageRounding, 22, (int)(lOuterPosToWrite + 39), 36, 21);

                // The text starts at x 48, inside the rounding image, and 4 pixels below the row
                // top.
                lDrawGraphics.DrawString(this.m_Elements[lOuterCounter], lMyFont, lMyBrush, 48, (float)(lOuterPosToWrite + 43));
            }

            Point lSlushPoint_1;
            Point lSlushPoint_2;

            lSlushPoint_1 = new Point(21, 31);
            // The line runs from y 31 to 25*n+25. With 2 elements it ends at 75, about the middle
            // of the last row (64 to 85). With 0 elements it ends above its start.
            lSlushPoint_2 = new Point(21, (int)((double)this.m_AmountOfElements * 25) + 25);

            lDrawGraphics.DrawLine(lSlushPen, lSlushPoint_1, lSlushPoint_2);


            // All GDI objects made here are disposed on every call, since this runs again whenever
            // the texts are redrawn.
            lSlushPen.Dispose();
            lMyFont.Dispose();
            lDrawGraphics.Dispose();
            lMyBrush.Dispose();
        }


        /// <summary>
        /// This updates the background-image of the panel for this license
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void event_Resize(object sender, EventArgs e)
        {
            uint lSlushCounter;
            SolidBrush lMyBrush;
            Graphics lDrawGraphics;

            // BackgroundImg
            {
                // The old bitmap is disposed before it is replaced, so a resize does not keep the
                // previous bitmap's GDI memory.
                if (this.BackgroundImage != null)
                {
                    this.BackgroundImage.Dispose();
                }
                this.BackgroundImage = null;

                // The height comes from getControlHeight rather than the current Height, so the
                // bitmap always fits the element count.
                this.BackgroundImage = (Image)new Bitmap(this.Width, (int)this.getControlHeight());

                lDrawGraphics = Graphics.FromImage(this.BackgroundImage);
                lDrawGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                lMyBrush = new SolidBrush(Color.Black);
            }

            // BackgroundImg/"MainBar" ^= "Licenser by License underlay" for Licenser (child's for Collections)

            if (this.m_CollectionLicenseUnderlayImageMainbar != null)
            {
                // this draws down the "Licenser by License underlays" for Licenser (child's for Collections)
                for (lSlushCounter = 0; lSlushCounter < this.m_AmountOfElements; lSlushCounter++)
                {
                    double lOuterPosToWrite = (double)lSlushCounter * 25;

                    // Each strip reaches from x 58 to the right edge and lines up with the
                    // rounding image and text rows in writeTextsAgain.
                    lDrawGraphics.DrawImage(this.m_CollectionLicenseUnderlayImageMainbar, 58, (int)(lOuterPosToWrite + 39), this.Width - 58, 21);
                }
            }

            // release
            lDrawGraphics.Dispose();
            lMyBrush.Dispose();
        }





        protected unsafe override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {

                    {
                        this.clearReferences();
                    }
                }
                finally
                {
                    // This sits in finally so base disposal still runs if clearing the references
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}

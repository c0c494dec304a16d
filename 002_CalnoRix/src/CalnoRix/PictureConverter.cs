using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoRix
{
    /// <summary>
    /// Turns an image into the OLE picture that ribbon and command bar buttons take. AxHost is
    /// derived from only to reach its protected converter.
    /// </summary>
    class PictureConverter : AxHost
    {
        private PictureConverter()
            : base(String.Empty)
        {
        }

        /// <summary>
        /// Returns null when the runtime cannot make an OLE picture (Mono's AxHost throws
        /// NotImplementedException), so a button is left without an image instead of failing.
        /// </summary>
        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            try
            {
                return image == null ? null : GetPicture(image);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static stdole.IPictureDisp GetPicture(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}

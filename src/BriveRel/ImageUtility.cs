/*
 * Makes a copy of a bitmap whose alpha is scaled by a percentage. DuplicateBitmap copies the
 * source and clears the copy to transparent. It then redraws the source onto the copy through a
 * color matrix whose alpha factor is the percentage, and returns the new bitmap to the caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BriveRel
{
    internal class ImageUtility
    {
        /// <summary>
        /// 指定したBitmapからビットマップを複製して、指定したアルファチャンネルにして返す
        /// </summary>
        /// <param name="srcBmp"></param>
        /// <param name="AlphaPercent"></param>
        /// <returns></returns>
        public static Bitmap DuplicateBitmap(Bitmap srcBmp, int AlphaPercent)
        {
            Bitmap duplicatedBmp = new Bitmap(srcBmp);
            Graphics g = Graphics.FromImage(duplicatedBmp);

            // アルファ値の設定
            float alpha = AlphaPercent / 100.0F;
            // Clamp to 0..1. For example, 150 gives 1.5, which is clipped to 1.0, and -20 gives
            // 0.0.
            if (alpha > 1.0F)
                alpha = 1.0F;
            if (alpha < 0.0F)
                alpha = 0.0F;

            // Without this clear, the copied opaque pixels would show through the partly
            // transparent redraw.
            g.Clear(Color.FromArgb(0, 0, 0, 0));

            ColorMatrix clrM = new ColorMatrix();
            clrM.Matrix00 = 1;
            clrM.Matrix11 = 1;
            clrM.Matrix22 = 1;
            clrM.Matrix33 = alpha;
            clrM.Matrix44 = 1;

            //色変換属性を設定する
            ImageAttributes imgAttr = new ImageAttributes();
            imgAttr.SetColorMatrix(clrM);

            g.InterpolationMode =
                System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            //変換属性を使用して画像を描く
            g.DrawImage(srcBmp, new Rectangle(0, 0, duplicatedBmp.Width, duplicatedBmp.Height),
                                0, 0, srcBmp.Width, srcBmp.Height, GraphicsUnit.Pixel, imgAttr);
            g.Dispose();
            imgAttr.Dispose();
            return duplicatedBmp;
        }
    }
}

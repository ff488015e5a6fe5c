// Stand-in for the map library (MpgCommon, MpgCustom, MpgMap), which can't be had here.
// It has no map data: it draws the objects handed to it on a blank ground, centred and scaled
// so that they stay in view. Only the members that the program calls are here.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MpgCommon
{
    /// <summary>
    /// 地図座標(ミリ秒)
    /// </summary>
    public struct PointLL
    {
        public int X;
        public int Y;

        public PointLL(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static explicit operator Point(PointLL p)
        {
            return new Point(p.X, p.Y);
        }

        public static explicit operator PointLL(Point p)
        {
            return new PointLL(p.X, p.Y);
        }
    }
}

namespace MpgCustom
{
    public class MpgCustomEnum
    {
        public enum OriginStyleEnum { CENTER }
        public enum BallonStyleEnum { RESIZE }
        public enum IconZoomLevelEnum { MEDIUM }
    }

    /// <summary>
    /// アイコンと吹き出しの描画オブジェクト
    /// </summary>
    public class TextObject
    {
        public string ID;
        public MpgCommon.PointLL Point;
        public Bitmap Icon;
        public MpgCustomEnum.OriginStyleEnum OriginStyle;
        public Pen pen;
        public Brush brush;
        public Point Offset;
        public string Title;
        public string Comment;
        public Font TitleFont;
        public Font CommentFont;
        public Color TextColor;
        public MpgCustomEnum.BallonStyleEnum BallonStyle;
        public MpgCustomEnum.IconZoomLevelEnum IconZoom;
    }
}

namespace MpgMap
{
    using MpgCommon;
    using MpgCustom;

    /// <summary>
    /// 地図画面(北が上)。座標はミリ秒、表示はオブジェクトに合わせて中心と縮尺を決める。
    /// </summary>
    public class MpgMap : Control
    {
        ArrayList m_Objects = new ArrayList();
        double m_CenterX;
        double m_CenterY;
        double m_Scale = 100;   // 1ピクセルあたりのミリ秒

        public MpgMap()
        {
            DoubleBuffered = true;
            BackColor = Color.Ivory;
        }

        /// <summary>
        /// 描画するTextObjectのリストを設定して再描画する
        /// </summary>
        public void SetObjects(ArrayList objects)
        {
            m_Objects = objects;
            FitObjects();
            Invalidate();
        }

        public PointLL[] Convert(Point[] points)
        {
            PointLL[] ret = new PointLL[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                ret[i].X = (int)Math.Round(m_CenterX + (points[i].X - Width / 2.0) * m_Scale);
                ret[i].Y = (int)Math.Round(m_CenterY - (points[i].Y - Height / 2.0) * m_Scale);
            }
            return ret;
        }

        public Point[] Convert(PointLL[] points)
        {
            Point[] ret = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                ret[i].X = (int)Math.Round(Width / 2.0 + (points[i].X - m_CenterX) / m_Scale);
                ret[i].Y = (int)Math.Round(Height / 2.0 - (points[i].Y - m_CenterY) / m_Scale);
            }
            return ret;
        }

        // (0,0)は位置なしなので表示しない
        private static bool IsPlaced(TextObject obj)
        {
            return obj.Point.X != 0 || obj.Point.Y != 0;
        }

        private void FitObjects()
        {
            double minX = double.MaxValue, minY = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue;
            foreach (TextObject obj in m_Objects)
            {
                if (!IsPlaced(obj))
                    continue;
                minX = Math.Min(minX, obj.Point.X);
                maxX = Math.Max(maxX, obj.Point.X);
                minY = Math.Min(minY, obj.Point.Y);
                maxY = Math.Max(maxY, obj.Point.Y);
            }
            if (minX > maxX)
                return;
            m_CenterX = (minX + maxX) / 2;
            m_CenterY = (minY + maxY) / 2;
            // 吹き出しの分だけ余白を残す
            double w = Math.Max(Width - 300, 50);
            double h = Math.Max(Height - 150, 50);
            m_Scale = Math.Max(Math.Max((maxX - minX) / w, (maxY - minY) / h), 10);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitObjects();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            foreach (TextObject obj in m_Objects)
            {
                if (!IsPlaced(obj))
                    continue;
                Point pos = Convert(new PointLL[] { obj.Point })[0];
                int half = 0;
                if (obj.Icon != null)
                {
                    half = obj.Icon.Width / 2;
                    g.DrawImage(obj.Icon, pos.X - half, pos.Y - obj.Icon.Height / 2, obj.Icon.Width, obj.Icon.Height);
                }
                Font titleFont = obj.TitleFont ?? Font;
                Font commentFont = obj.CommentFont ?? Font;
                SizeF title = g.MeasureString(obj.Title ?? "", titleFont);
                SizeF comment = g.MeasureString(obj.Comment ?? "", commentFont);
                Rectangle box = new Rectangle(pos.X + half + 4 + obj.Offset.X, pos.Y + obj.Offset.Y,
                    (int)Math.Max(title.Width, comment.Width) + 6, (int)(title.Height + comment.Height) + 4);
                if (obj.brush != null)
                    g.FillRectangle(obj.brush, box);
                if (obj.pen != null)
                    g.DrawRectangle(obj.pen, box);
                using (SolidBrush text = new SolidBrush(obj.TextColor))
                {
                    g.DrawString(obj.Title ?? "", titleFont, text, box.X + 3, box.Y + 2);
                    g.DrawString(obj.Comment ?? "", commentFont, text, box.X + 3, box.Y + 2 + title.Height);
                }
            }
        }
    }
}

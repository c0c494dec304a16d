using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elvera
{
    /// <summary>
    /// Builds GraphicsPath outlines with each corner either rounded or square.
    /// </summary>
    public static class RoundedRectangle
    {
       /// <summary>
       /// Bit flags. Left is TopLeft|BottomLeft (1+4), Right is TopRight|BottomRight (2+8), and All
       /// is every corner (15).
       /// </summary>
       public enum RectangleCorners
       {
           None        =  0,
           TopLeft     =  1,
           TopRight    =  2,
           BottomLeft  =  4,
           BottomRight =  8,
           Left        =  5,
           Right       = 10,
           All         = 15
       }

       /// <summary>
       /// Tested as bits. All is 0, so neither explicit side segment is added for it.
       /// </summary>
       public enum RectangleSides
       {
           All = 0,
           Left = 1,
           Right = 2
       }

       #region Create the path Methods
       /// <summary>
       /// Creates the corners one at a time.
       /// </summary>
       /// <param name="x">the x coordinate of our rectangle.</param>
       /// <param name="y">The y coordinate of our rectangle.</param>
       /// <param name="width">The width of our rectangle.</param>
       /// <param name="height">the height of our rectangle.</param>
       /// <param name="radius">the math radius of our circles</param>
       public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners, RectangleSides sides)
       {
           // Cache the diameters and some frequently used values
           int xw = x + width;
           // Example with x=0, y=0, width=100, height=40, radius=3: xw=100, yh=40, xwr=97, yhr=37,
           // r2=6, xwr2=94, yhr2=34.
           int yh = y + height;
           int xwr = xw - radius;
           int yhr = yh - radius;
           int xr = x + radius;
           int yr = y + radius;
           int r2 = radius * 2;
           int xwr2 = xw - r2;
           int yhr2 = yh - r2;

           // Make the Path
           GraphicsPath p = new GraphicsPath();
           // The path runs clockwise from the top-left. Within one figure, each arc or line is
           // joined to the previous end point, so a gap between segments is bridged by a straight
           // line.
           p.StartFigure();

           // Top Left Corner
           if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
           {
               // A diameter of 2*radius, sweeping 180° to 270°, makes a quarter circle ending at
               // (xr, y).
               p.AddArc(x, y, r2, r2, 180, 90);
           }
           else
           {
               // A square corner is two lines meeting at (x, y). They start and end where the arc
               // would, so the top edge joins the same way.
               p.AddLine(x, yr, x, y);
               p.AddLine(x, y, xr, y);
           }

           // Top Edge
           p.AddLine(xr, y, xwr, y);
           // Top Right
           if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
           {
               p.AddArc(xwr2, y, r2, r2, 270, 90);
           }
           else
           {
               p.AddLine(xwr, y, xw, y);
               p.AddLine(xw, y, xw, yr);
           }

           // Only an explicit Right bit adds this segment. Otherwise the figure's implicit join
           // still connects (xw, yr) to the next corner.
           if ((RectangleSides.Right & sides) == RectangleSides.Right)
               p.AddLine(xw, yr, xw, yhr);

           // Bottom Right
           if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
           {
               p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
           }
           else
           {
               p.AddLine(xw, yhr, xw, yh);
               p.AddLine(xw, yh, xwr, yh);
           }
               
           // Bottom Edge 
           p.AddLine(xwr, yh, xr, yh);
           // Bottom Left
           if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
           {
               p.AddArc(x, yhr2, r2, r2, 90, 90);
           }
           else
           {
               p.AddLine(xr, yh, x, yh);
               p.AddLine(x, yh, x, yhr);
           }

           // The last segment returns to (x, yr). CloseFigure then links it to the start point.
           if ((RectangleSides.Left & sides) == RectangleSides.Left)
               p.AddLine(x, yhr, x, yr);

            p.CloseFigure();
           return p;
       }

       /// <summary>
       /// Makes the outline.
       /// We use the Graphics Path here.
       /// </summary>
       /// <param name="rect">the bounds of our little rectangle.</param>
       /// <param name="radius">the radius of our arcs></param>
       /// <returns>A path to be used for whatever.</returns>
       public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c, RectangleSides s)
       {
           return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, s);
       }

       public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
       {
           return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, RectangleSides.All);
       }

       public static GraphicsPath Create(int x, int y, int width, int height, int radius)
       {
           return Create(x, y, width, height, radius, RectangleCorners.All, RectangleSides.All);
       }

       public static GraphicsPath Create(Rectangle rect, int radius)
       {
           return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
       }

       /// <summary>
       /// Default radius is 5 with all corners and sides.
       /// </summary>
       public static GraphicsPath Create(int x, int y, int width, int height)
       {
           //Default the radius to 5
           return Create(x, y, width, height, 5);
       }

       public static GraphicsPath Create(Rectangle rect)
       {
           //default to 5 as a radius
           return Create(rect.X, rect.Y, rect.Width, rect.Height);
       }

       /// <summary>
       /// Fixed radius of 3 for the button outlines.
       /// </summary>
       public static GraphicsPath makePath(Rectangle r, RectangleCorners corners, RectangleSides sides)
       {
           return Create(r.Left, r.Top, r.Width, r.Height, 3, corners, sides);
       }
       #endregion
    }
}

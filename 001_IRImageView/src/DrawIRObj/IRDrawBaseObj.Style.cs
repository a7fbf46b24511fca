/*
 * Holds the drawing style of a measurement object: fill colour, line width, over-temperature
 * colour, temperature unit, which object kinds are shown and which part of the object is being
 * handled. Each property reads and writes its field directly, with no checks or change
 * notification.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IRMeterLibrary;
using System;

namespace IRImageView.DrawIRObj {
    public partial class IRDrawBaseObj {
        protected float RecBorderSize = 3;
        protected IRObjShowType showobj = IRObjShowType.None;
        /// <summary>
        /// Alpha 15 of 255 makes the default fill a mostly see-through red.
        /// </summary>
        protected Color drawObjColor = Color.FromArgb(15,255,0,0);
        protected float drawLineObjSize = 3f;
        protected Color overTempColor = Color.DarkBlue;
        protected TempType tempType;

        public Boolean drawPoint = true;

        public Color DrawObjColor {
            get { return drawObjColor; }
            set { drawObjColor = value; }
        }
        public float DrawLineObjSize {
            get { return drawLineObjSize; }
            set { drawLineObjSize = value; }
        }
        public Color OverTempColor {
            get { return overTempColor; }
            set { overTempColor = value; }
        }
        public TempType TempType {
            get { return tempType; }
            set { tempType = value; }
        }
        public float RecSize {
            get { return recsize; }
            set { recsize = value; }
        }

        /// <summary>
        /// Get and set go straight to _pointRect, a PointRect value naming the corner, edge or move
        /// area in play, or None.
        /// </summary>
        public PointRect MouseDown {
            set { _pointRect = value; }
            get { return _pointRect; }
        }
        public IRObjShowType ShowObj {
            get { return showobj; }
            set { showobj = value; }
        }
    }
}

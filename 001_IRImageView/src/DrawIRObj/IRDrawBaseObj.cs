/*
 * Holds the state shared by every drawn measurement shape: its IRObjType, a name derived from type
 * and index, a remark, a lock flag, the handle size Recsize, a Key, its point list, its bounding
 * PointRect and one Ir_Temp_obj with its temperature results. The class never assigns allpoint or
 * _pointRect, so getAllPoint and PointRect return whatever a derived type stores. isContainsPoint
 * answers false unless a derived type overrides it.
 */
using System;
using System.Collections.Generic;

namespace IRImageView.DrawIRObj
{
    public partial class IRDrawBaseObj
    {
        protected IRObjType type;
        private string name;
        private string remark;
        private bool islock;
        protected float recsize = 4;
        private int key;
        protected List<System.Drawing.PointF> allpoint;//所有的点
        protected PointRect _pointRect;
        private Ir_Temp_obj tempobj;
        private int index;

        /// <summary>
        /// 构造函数
        /// </summary>
        public IRDrawBaseObj()
        {
            tempobj = new Ir_Temp_obj();
        }

        /// <summary>
        /// 画图类型
        /// </summary>
        public IRObjType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// 画图名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        public void setName(int index)
        {
            this.index = index;
            // Concatenating the enum uses its member name, so the name is that name followed by
            // the index digits; setName also records the index.
            name = type + index.ToString();
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
            }
        }

        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool Islock
        {
            get
            {
                return islock;
            }
            set
            {
                islock = value;
            }
        }
        /// <summary>
        /// 矩形大小
        /// </summary>
        public float Recsize
        {
            get
            {
                return recsize;
            }
            set
            {
                recsize = value;
            }
        }

        /// <summary>
        /// 键值 值越大，绘制层越高
        /// </summary>
        public int Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        /// <summary>
        /// 获取上下左右极限点
        /// </summary>
        public PointRect PointRect
        {
            get
            {
                return _pointRect;
            }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public Ir_Temp_obj Tempobj
        {
            get { return tempobj; }
            set { tempobj = value; }
        }

        public virtual List<System.Drawing.PointF> getAllPoint()
        {
            return allpoint;
        }

        public virtual bool isContainsPoint(float x, float y)
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            // Two objects are equal whenever their Key values match, whatever their type, points
            // or name. A non-IRDrawBaseObj argument makes the cast throw, and a null argument
            // fails when o.key is read.
            IRDrawBaseObj o = (IRDrawBaseObj)obj;
            if (key == o.key)
            {
                return true;
            }
            return false;
        }
    }
}

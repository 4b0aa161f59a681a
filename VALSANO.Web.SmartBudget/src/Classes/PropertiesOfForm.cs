/*
 * Holds a form's initial, minimum and maximum size and a scroll flag, parsed from a settings
 * string such as "width=800, height=600, minwidth=400, scrollable=1". InitFromString reads
 * comma-separated name=value pairs and then clamps the values. Minimums are kept non-negative, a
 * nonzero maximum is kept at least equal to the minimum, and the size is kept between them. A
 * maximum of 0 means no upper limit.
 */
using System;
using System.Drawing;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class PropertiesOfForm
    {
        //иницилизация размеров формы
        private Size m_Size;  
        /// <summary>
        /// размер формы
        /// </summary>
        public Size Size 
        {
            get {  return m_Size; }
        }              
        private Size m_minSize;
        /// <summary>
        /// минимальный размер формы
        /// </summary>
        public Size MinSize
        {
            get { return m_minSize; }
        }       
        private Size m_maxSize;
        /// <summary>
        /// максимальный размер формы
        /// </summary>
        public Size MaxSize
        {
            get { return m_maxSize; }
        }
        /// <summary>
        /// форма с прокруткой (scrollable=1 или true)
        /// </summary>
        public bool Scrollable { get; private set; }
        /// <summary>
        /// All sizes start at 0 by 0, which InitFromString treats as no minimum and no maximum.
        /// </summary>
        public PropertiesOfForm()
        {
            m_Size = new Size();
            m_maxSize = new Size();
            m_minSize = new Size();
        }
        /// <summary>
        /// метод инициализации размеров формы
        /// </summary>
        /// <param name="initStr">входная строка значений размеров формы</param>
        public void InitFromString(string initStr)
        {
            // An empty string returns before the clamping, leaving every value as it was.
            if (KSPrimary.Misc.IsStringEmpty(initStr))
            {
                return;
            }
            string[] pars = initStr.Split(',');
            foreach (string par in pars)
            {
                // Pairs without an equals sign are skipped. Names and values are trimmed and
                // lower-cased, and a later pair with the same name overwrites an earlier one.
                string[] vals = par.Split('=');
                if (vals.Length < 2)
                {
                    continue;
                }
                string name = vals[0].ToLower().TrimStart().TrimEnd();
                string val = vals[1].ToLower().TrimStart().TrimEnd();
                if (name.Equals("height", StringComparison.InvariantCultureIgnoreCase))
                {
                    int height;
                    // A value that does not parse becomes 0, since TryParse sets its out value to
                    // 0 on failure. For the size, that 0 is then raised to the minimum.
                    int.TryParse(val, out height);
                    m_Size.Height = height;
                }
                if (name.Equals("width", StringComparison.InvariantCultureIgnoreCase))
                {
                    int width;
                    int.TryParse(val, out width);
                    m_Size.Width = width;
                }
                if (name.Equals("minheight", StringComparison.InvariantCultureIgnoreCase))
                {
                    int minHeight;
                    int.TryParse(val, out minHeight);
                    m_minSize.Height = minHeight;
                }
                if (name.Equals("minwidth", StringComparison.InvariantCultureIgnoreCase))
                {
                    int minWidth;
                    int.TryParse(val, out minWidth);
                    m_minSize.Width = minWidth;
                }
                if (name.Equals("maxheight", StringComparison.InvariantCultureIgnoreCase))
                {
                    int maxHeight;
                    int.TryParse(val, out maxHeight);
                    m_maxSize.Height = maxHeight;
                }
                if (name.Equals("scrollable", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Only 1 or true turn scrolling on. Any other value turns it off, and an
                    // absent key leaves the flag unchanged.
                    Scrollable = val == "1" || val == "true";
                }
                if (name.Equals("maxwidth", StringComparison.InvariantCultureIgnoreCase))
                {
                    int maxWidth;
                    int.TryParse(val, out maxWidth);
                    m_maxSize.Width = maxWidth;
                }
            }
            //проверка корректности минимальных размеров формы
            if (m_minSize.Height < 0)
            {
                m_minSize.Height = 0;
            }
            if (m_minSize.Width < 0)
            {
                m_minSize.Width = 0;
            }
            //проверка корректности максимальных размеров формы
            if (m_maxSize.Height != 0)
            {
                // A nonzero maximum below the minimum is raised to it. For maxheight=-5 with no
                // minimum, this gives 0, which then means no limit.
                if (m_maxSize.Height < m_minSize.Height)
                {
                    m_maxSize.Height = m_minSize.Height;
                }
            }
            if (m_maxSize.Width != 0)
            {
                if (m_maxSize.Width < m_minSize.Width)
                {
                    m_maxSize.Width = m_minSize.Width;
                }
            }
            //проверка корректности текущих размеров формы
            if (m_Size.Height < m_minSize.Height)
            {
                m_Size.Height = m_minSize.Height;
            }
            if (m_Size.Width < m_minSize.Width)
            {
                m_Size.Width = m_minSize.Width;
            }
            // The size is clamped to the minimum first and then to a nonzero maximum. Example:
            // width=300, minwidth=400, maxwidth=350 raises maxwidth to 400 and width to 400, which
            // the maximum then leaves alone.
            if (m_maxSize.Height != 0)
            {
                if (m_Size.Height > m_maxSize.Height)
                {
                    m_Size.Height = m_maxSize.Height;
                }
            }
            if (m_maxSize.Width != 0)
            {
                if (m_Size.Width > m_maxSize.Width)
                {
                    m_Size.Width = m_maxSize.Width;
                }
            }
        }
    }
}

/*
 * Turns objects into comma-separated text. A list of ColInfo names a property and an optional
 * format for each column. GetColNames joins the column captions into a header line. Getvalues
 * reads each named property from one object through the TDWrapper that Discover returns for the
 * object's runtime type, formats it and joins the results the same way. The same list given to
 * both calls yields a header and rows whose fields line up.
 */
using System.Collections.Generic;
using CodeEx.STypes;


using System.Linq;
namespace CodeEx.Columns
{
    public class ColInfo
    {
        public string Width;
        public string PropName;
        private string _Caption;
        private string _FormatString;
        private FormatType _FormatType;
        public ColInfo(string width, string name)
        {
            _Caption = "";
            _FormatString = "";
            _FormatType = FormatType.None;
            this.Width = width;
            this.PropName = name;

        }

        public ColInfo(string width, string name, string caption)
             : this(width, name)
        {
            _Caption = caption;
        }

        /// <summary>
        /// Format type and string are set through their properties after chaining to the caption
        /// constructor, so an omitted caption is stored as empty.
        /// </summary>
        public ColInfo(string width, string name, FormatType FormatType, string FormatString, string caption = "")
            : this(width, name, caption)
        {
            this.FormatType = FormatType;
            this.FormatString = FormatString;

        }

        public string Caption
        {
            // An empty or null caption falls back to the property name, so a column always has a
            // header.
            get
            {
                if (string.IsNullOrEmpty(_Caption))
                {
                    return PropName;
                }
                else
                {
                    return _Caption;
                }

            }
            set
            {
                _Caption = value;
            }
        }

        public string FormatString
        {
            get
            {
                return _FormatString;
            }

            set
            {
                _FormatString = value;
            }
        }

        public FormatType FormatType
        {
            get
            {
                return _FormatType;
            }

            set
            {
                _FormatType = value;
            }
        }
        /// <summary>
        /// This uses the raw caption field, so a column with no caption prints the property name
        /// followed by a trailing space.
        /// </summary>
        public override string ToString()
        {
            return PropName + " " + _Caption;
        }
    }

    public class CSV
    {


        public CSV()
        {

        }
        public static string GetColNames(List<ColInfo> lst)
        {
            string s = "";
            int i = 0;
            foreach (ColInfo ci in lst)
            {
                s += ci.Caption;
                // Counts by index, as Getvalues does, so a ColInfo listed twice keeps its comma.
                if (i < lst.Count - 1)
                {
                    s += ",";
                }
                i += 1;
            }
            return s;
        }

        /// <summary>
        /// parobj must not be null, because its runtime type is taken first to find the wrapper.
        /// </summary>
        public static string Getvalues(object parobj, List<ColInfo> lst)
        {
            string s = "";
            TDWrapper wrapper = Discover.GetWrapper(parobj.GetType());
            object o;
            int i = 0;
            foreach (ColInfo ci in lst)
            {
                // A null value with no format string gives an empty field.
                o = wrapper.GetValue(ci.PropName, parobj);

                if (!string.IsNullOrEmpty(ci.FormatString))
                {
                    // Numeric columns treat FormatString as a composite format, e.g. "{0:0.00}"
                    // with 3.456 gives "3.46". Any other type passes it to the Visual Basic
                    // Strings.Format as a pattern such as "dd/MM/yyyy".
                    if (ci.FormatType == FormatType.Numeric)
                    {
                        s += string.Format(ci.FormatString, o);
                    }
                    else
                    {
                        s += Microsoft.VisualBasic.Strings.Format( o, ci.FormatString);    
                    }
                   
                }
                else
                {
                    s += o?.ToString();
                }

                if (i < lst.Count - 1)
                {
                    s += ",";
                }
                i += 1;
            }
            return s;
        }
    }



}

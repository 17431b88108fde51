using System;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model.Themes {
    /// <summary>
    /// The list of <see cref="Style"/>s of a theme.
    /// </summary>
    [Serializable()]
    public class StyleList : TypedCollection {
        protected override Type ValidType {
            get { return typeof(Style); }
        }

        public Style this[int index] {
            get { return (Style) List[index]; }
            set { List[index] = value; }
        }

        public int Add(Style style) {
            return List.Add(style);
        }

        /// <summary>
        /// The style with the given GUID, or null.
        /// </summary>
        public Style Find(Guid guid) {
            // Linear scan in list order, so if two styles share a GUID the first one wins.
            foreach (Style style in List) {
                if (style.Guid == guid) {
                    return style;
                }
            }
            return null;
        }

        /// <summary>
        /// The first style with the given name, or null.
        /// </summary>
        public Style FindByName(string name) {
            // Names are compared with ==, which is ordinal and case-sensitive. A null name matches
            // a style whose name is null.
            foreach (Style style in List) {
                if (style.Name == name) {
                    return style;
                }
            }
            return null;
        }
    }
}

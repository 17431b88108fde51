using System;
using System.Xml.Serialization;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model.Themes {
    /// <summary>
    /// The master list of <see cref="Theme"/>s.
    /// </summary>
    [Serializable()]
    [XmlRoot("Themes")]
    public class ThemeList : TypedCollection {
        protected override Type ValidType {
            get { return typeof(Theme); }
        }

        public Theme this[int index] {
            get { return (Theme) List[index]; }
            set { List[index] = value; }
        }

        public int Add(Theme theme) {
            return List.Add(theme);
        }

        /// <summary>
        /// The theme with the given GUID, or null.
        /// </summary>
        public Theme Find(Guid guid) {
            // Linear scan in list order, so the first theme with a duplicate GUID wins. Callers
            // get null when nothing matches.
            foreach (Theme theme in List) {
                if (theme.Guid == guid) {
                    return theme;
                }
            }
            return null;
        }
    }
}

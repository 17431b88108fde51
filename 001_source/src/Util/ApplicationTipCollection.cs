namespace VeldaTia.Util {
    #region imports
    using System;
    using VeldaTia.Collections;
    #endregion

    /// <summary>
    /// A typed collection of <see cref="ApplicationTip"/>s.
    /// </summary>
    public class ApplicationTipCollection : TypedCollection {
        /// <summary>
        /// Names ApplicationTip as the element type for the base TypedCollection.
        /// </summary>
        protected override Type ValidType {
            get { return typeof(ApplicationTip); }
        }

        /// <summary>
        /// The tip at the given index.
        /// </summary>
        public ApplicationTip this[int index] {
            // The cast throws InvalidCastException when the stored item is not an ApplicationTip.
            get { return (ApplicationTip) this.List[index]; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Adds a tip to the end of the collection.
        /// </summary>
        public int Add(ApplicationTip tip) {
            // Returns the index at which the tip was placed, as IList.Add does.
            return this.List.Add(tip);
        }
    }
}

using System.Collections;

namespace VeldaTia.Collections {

   /// <summary>
   /// A class that acts like a list but indexes
   /// the object by the key.  This causes the first object
   /// in the dictionary collection to be the first object 
   /// found in the dictionary based on the insertion order.
   /// </summary>
   public abstract class DictionaryListFacadeBase : CollectionBase {
      /// <summary>
      /// The constructor for the class.
      /// </summary>
      /// <param name="dictionary">The dictionary to use as the
      /// backing store.</param>
      public DictionaryListFacadeBase(IDictionary dictionary) {
         m_dictionary = dictionary;
      }

      /// <summary>
      /// Method used to determine the key to used 
      /// for the item added.
      /// </summary>
      protected abstract object GetKey(object value);

      /// <summary>
      /// Runs before the list insert, so if the dictionary rejects a duplicate key, the item never
      /// enters the list.
      /// </summary>
      protected override void OnInsert(int index, object value) {
         m_dictionary.Add(GetKey(value), value);
      }

      protected override void OnRemove(int index, object value) {
         m_dictionary.Remove(GetKey(value));
      }

      protected override void OnSet(int index, object oldValue, object newValue) {
         // Removing the old key first lets a replacement item with the same key be added without a
         // duplicate-key failure.
         m_dictionary.Remove(GetKey(oldValue));
         m_dictionary.Add(GetKey(newValue), newValue);
      }

      protected override void OnClear() {
         m_dictionary.Clear();
      }

      /// <summary>
      /// Reports only the item count, not the contents.
      /// </summary>
      public override string ToString() {
         return InnerList.Count.ToString();
      }
      private IDictionary m_dictionary;
   }
}

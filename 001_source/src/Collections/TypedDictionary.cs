/*
 * Backs a Hashtable-based dictionary whose insert, remove, set and validate hooks check each key
 * and value against overridable type rules. A null throws ArgumentNullException and a wrong type
 * throws ArgumentException, so a failed check stops the change. Subclasses narrow the rules by
 * overriding the valid types and the two subtype flags; with the defaults, any non-null object
 * passes. Join and ToString render the entries as key=value pairs.
 */
using System;
using System.Collections;

using NLog;
using System.Text;

namespace VeldaTia.Collections {

   [Serializable]
   public class TypedDictionary : DictionaryBase {
      private static Logger g_logger = LogManager.GetLogger(typeof(TypedDictionary).FullName);

      public ICollection Keys {
         get {
            return InnerHashtable.Keys;
         }
      }

      public ICollection Values {
         get {
            return InnerHashtable.Values;
         }
      }

      protected virtual Type ValidKeyType {
         get { return typeof(object); }
      }

      protected virtual Type ValidValueType {
         get { return typeof(object); }
      }

      protected virtual bool AllowKeySubTypes {
         get { return true; }
      }

      protected virtual bool AllowValueSubTypes {
         get { return true; }
      }

      protected virtual void CheckKeyArgument(string paramName, object value) {
         if (value == null) {
            throw new ArgumentNullException(paramName, paramName + " cannot be null");
         }
         // With subtypes allowed, IsInstanceOfType also accepts derived types and interface
         // implementations. Otherwise the runtime type must match exactly: with ValidKeyType
         // typeof(Stream), a FileStream key passes only in this branch.
         if (AllowKeySubTypes) {
            if (!ValidKeyType.IsInstanceOfType(value)) {
               throw new ArgumentException(paramName + " must be of a type that inherits from " +
                  ValidKeyType.FullName, paramName);
            }
         }
         else {
            if (value.GetType() != ValidKeyType) {
               throw new ArgumentException(paramName + " must be of type " +
                  ValidKeyType.FullName, paramName);
            }
         }
      }

      protected virtual void CheckValueArgument(string paramName, object value) {
         if (value == null) {
            throw new ArgumentNullException(paramName, paramName + " cannot be null");
         }
         if (AllowValueSubTypes) {
            if (!ValidValueType.IsInstanceOfType(value)) {
               throw new ArgumentException(paramName + " must be of a type that inherits from " +
                  ValidValueType.FullName, paramName);
            }
         }
         else {
            if (value.GetType() != ValidValueType) {
               throw new ArgumentException(paramName + " must be of type " +
                  ValidValueType.FullName, paramName);
            }
         }
      }

      protected override void OnInsert(object key, object value) {
         CheckKeyArgument("key", key);
         CheckValueArgument("value", value);
      }

      protected override void OnRemove(object key, object value) {
         CheckKeyArgument("key", key);
         CheckValueArgument("value", value);
      }

      protected override void OnSet(object key, object oldValue, object newValue) {
         CheckKeyArgument("key", key);
         // The base class passes a null oldValue when the key is not yet present, so only an
         // existing old value is checked.
         if (oldValue != null) {
            CheckValueArgument("oldValue", oldValue);
         }
         CheckValueArgument("newValue", newValue);
      }

      protected override void OnValidate(object key, object value) {
         CheckKeyArgument("key", key);
         CheckValueArgument("value", value);
      }

      public static string Join(IDictionary dictionary, string separator) {
         StringBuilder sb = new StringBuilder();
         foreach (DictionaryEntry entry in dictionary) {
            // The separator goes only between entries: entries a=1 and b=2 with "," give
            // "a=1,b=2", and an empty dictionary gives "". The order is the dictionary's
            // enumeration order, not insertion order.
            if (sb.Length > 0) {
               sb.Append(separator);
            }
            sb.Append(entry.Key + "=" + entry.Value);
         }
         return sb.ToString();
      }

      public virtual string Join(string separator) {
         return Join(InnerHashtable, separator);
      }

      public override string ToString() {
         // The base returns the runtime type's full name, giving output such as
         // "VeldaTia.Collections.TypedDictionary{a=1,b=2}".
         return base.ToString() + "{" + Join(",") + "}";
      }

   }

}

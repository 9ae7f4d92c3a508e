/*
 * Holds the text keys for one entry: id, name, icon, descriptions, class and fraction. Equals, ==,
 * != and GetHashCode all depend only on stringID, so entries differing in any other string count
 * as equal.
 */
using com.lordazo.DRAROLOR.CES.Components;
using System;

namespace com.lordazo.DRAROLOR.CES.Components {
  public struct StringsComponent {
    public const string PROP_STRING_ID = "stringID";
    public const string PROP_STRING_NAME = "stringName";
    public const string PROP_ICON_NAME = "iconName";
    public const string PROP_STRING_DESCRIPTION = "stringDescription";
    public const string PROP_STRING_CLASS = "stringClass";
    public const string PROP_STRING_FRACTION = "stringFraction";

    public string stringID;
    public string stringName;
    public string nameRG;
    public string iconName;
    public string stringDescription;
    public string stringShopDescription;
    public string stringClass;
    public string stringFraction;

    public override bool Equals(object obj) {
      if (obj == null || GetType() != obj.GetType()) {
        return false;
      }

      var a = (StringsComponent) obj;

      // String inequality compares by value, and two null ids count as equal.
      if (a.stringID != stringID) {
        return false;
      }

      return true;
    }

    public override int GetHashCode() {
      // Null and empty ids both hash to 0; that is allowed because they are unequal under Equals.
      return !String.IsNullOrEmpty(stringID) ? stringID.GetHashCode() : 0;
    }

    public override string ToString() {
      return "stringID: " + stringID;
    }

    public static bool operator ==(StringsComponent c1, StringsComponent c2) {
      return c1.Equals(c2);
    }

    public static bool operator !=(StringsComponent c1, StringsComponent c2) {
      return !c1.Equals(c2);
    }
  }
}

/*
 * Holds a version key, a bit length and two mutable build-label strings.
 */
namespace com.lordazo.DRAROLOR.Core {
  public class GeneralConstants {
    public const string VERSION = "version";
    public const int BITS_LENGTH = 10;

    public static string DEBUG = "debug";
    public static string RELEASE = "release";
  }
}

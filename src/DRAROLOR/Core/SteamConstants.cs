/*
 * Declares one unsigned 64-bit application identifier as a compile-time constant.
 */
namespace com.lordazo.DRAROLOR.Core {
  public class SteamConstants {
    public const ulong PREORDER_STEAM_APPID = 0UL;
  }
}

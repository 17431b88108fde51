namespace VeldaTia.Forms.Controls {
  /// <summary>
  /// Win32 constants used by the controls' window procedures.
  /// </summary>
  public sealed class Win32 {
    /// <summary>
    /// The private constructor means the class is never instantiated. It only holds the nested
    /// constants.
    /// </summary>
    private Win32() {
    }

    /// <summary>
    /// Window messages.
    /// </summary>
    public enum WM {
      WM_MOUSEACTIVATE = 0x21
    }
  }
}

/*
 * Declares a delegate type that takes a Control and an object.
 */
using System.Windows.Forms;

internal delegate void SetTextCallback(Control ctrl, object obj);

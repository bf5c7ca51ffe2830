/*
 * Declares an attribute that takes a Type argument but never stores it.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
  public MonoPInvokeCallbackAttribute (Type type) {}
}

/*
 * Extension methods that call an Action of zero, one or two arguments only when the delegate is
 * not null, so events without subscribers can be raised without a check.
 */
using System;

namespace Briletec
{
  public static class ActionExtensions
  {
    public static void NullSafeInvoke(this Action action)
    {
      if (action != null)
      {
        action();
      }
    }

    public static void NullSafeInvoke<TParam>(this Action<TParam> action, TParam param)
    {
      if (action != null)
      {
        action(param);
      }
    }

    public static void NullSafeInvoke<TParam1, TParam2>(this Action<TParam1, TParam2> action, TParam1 param1, TParam2 param2)
    {
      if (action != null)
      {
        action(param1, param2);
      }
    }
  }
}

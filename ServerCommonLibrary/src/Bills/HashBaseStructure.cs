/*
 * Static helpers that add a key with a null value when it is missing, or remove it when present;
 * EnsureKey accepts HashObject or IHashObject, EnsureNoKey only HashObject.
 */
using Galbenia.Web.Script;
using System.Collections.Generic;

namespace ServerCommonLibrary.Bills
{
public class HashBaseStructure
{
  public static void EnsureKey(HashObject obj, string str)
  {
    if (!obj.ContainsKey(str))
      obj.Add(str, (object) null);
  }
  public static void EnsureKey(IHashObject obj, string str)
  {
    if (!obj.ContainsKey(str))
      obj.Add(str, (object) null);
  }
  public static void EnsureNoKey(HashObject obj, string str)
  {
    if (obj.ContainsKey(str))
      obj.Remove(str);
  }
}
}

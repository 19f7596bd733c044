/*
 * Serializable containers that hold text entries as an array of key-value items.
 */
using System;

[Serializable]
public class LocalizationData {
  public LocalizationItem[] items;
}

[Serializable]
public class LocalizationItem {
  public string key;
  public string value;
}

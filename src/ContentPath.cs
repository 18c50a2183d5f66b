/*
 * Asset that stores a list of path strings and a name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentPath : ScriptableObject
{
    public List<string> paths;
    public string holderName;
}

/*
 * Describes one asset bundle by its file name, its MD5 text and the names of bundles it depends
 * on, and compares two such descriptions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BundleMeta
{
    public string BundleFile {set;get;}
    public List<string> Dependencies = new List<string>();
    public string MD5 {set;get;}

    /// <summary>
    /// Name and hash must match exactly, and the dependency lists must have equal length with each
    /// entry found in the other list, so order is ignored: [a, b] equals [b, a].
    /// </summary>
    public bool IsEqual(BundleMeta other)
    {
        if(!this.BundleFile.Equals(other.BundleFile))
        {
            return false;
        }
        if(!this.MD5.Equals(other.MD5))
        {
            return false;
        }
        if(this.Dependencies.Count != other.Dependencies.Count)
        {
            return false;
        }
        foreach(string item in this.Dependencies)
        {
            if(!other.Dependencies.Contains(item))
            {
                return false;
            }
        }
        return true;

    }
}

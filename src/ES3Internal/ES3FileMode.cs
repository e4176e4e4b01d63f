/*
 * Declares an enum naming three file access modes: read, write and append.
 */
using UnityEngine;

namespace ES3Internal
{
    public enum ES3FileMode { Read, Write, Append }
}

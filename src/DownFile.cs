/*
 * Plain data record describing one download: its index, URL, folder, file name and finished flag.
 */
using UnityEngine;

public class DownFile
{
    public int downIndex;
    public string downUrl;
    public string downFolder;
    public string downFileName;
    public bool isDown;
}

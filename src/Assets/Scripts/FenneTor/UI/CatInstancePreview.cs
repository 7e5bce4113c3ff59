/*
 * Holds one evolution cell's icon name and its provided flag.
 */
using UnityEngine;
using OvSDKUtilFunc;

public class EvoCell
{
    public string Icon;
    public bool isProvided;
}

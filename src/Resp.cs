/*
 * Empty type; ResultInfo stores an instance of it as its data.
 */
using UnityEngine;

public class Resp
{
}

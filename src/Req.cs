/*
 * Empty type; RequestGameMsg stores an instance of it as its body.
 */
using UnityEngine;

public class Req
{
}

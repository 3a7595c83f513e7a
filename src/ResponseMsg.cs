/*
 * Pairs a Header with a body kept as a raw string.
 */
using UnityEngine;


public class ResponseMsg
{
    public Header header;
    public string body;
}

/*
 * Describes one shot: cue, spin and white-ball points, power, flags, status and max limits.
 */
using UnityEngine;

public class MoveVector {
    public NetPoint cue;
    public NetPoint spin;
    public NetPoint white;
    public int power;
    public int flag;
    public int status;

    public int maxaim;
    public int maxspin;
    public int maxpower;
    public int pocketindex;
}

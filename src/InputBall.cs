/*
 * Pairs a ball number with a pocket index, both set by the constructor.
 */
using UnityEngine;
public class InputBall{
    public int ball;
    public int pocketIndex;
    public InputBall(int ball, int pocketIndex){
        this.ball = ball;
        this.pocketIndex = pocketIndex;
    }
}

/*
 * A per-tick record of speed, position and total time, appended by Car.Tick.
 */
using System;

[Serializable]
public struct CarFrame
{
    public FInt speed;
    public FInt position;
    public FInt totalTime;

    public CarFrame(FInt speed, FInt position, FInt totalTime)
    {
        this.speed = speed;
        this.position = position;
        this.totalTime = totalTime;
    }
}

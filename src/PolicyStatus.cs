/*
 * One policy's progress; bonus checks elsewhere apply only when learned equals 2.
 */
using UnityEngine;

public class PolicyStatus
{
    public int learned;
    public int learningTime;

    public PolicyStatus()
    {
        this.learned = 0;
        this.learningTime = 0;
    }
}

/*
 * Repeatable method attribute that tags a method with a cursor step.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class Mark : Attribute
{
    public enum MarkType
    {
        CURSOR_STEP_0,
        CURSOR_STEP_1,
        CURSOR_STEP_2,
    }

    public Mark(MarkType markType)
    {
    }
}

/*
 * Generic mutable container holding two values of independent types as First and Second.
 */
using System;

public class Pair<T, U> : Object
{
    public Pair() {}

    public Pair(T first, U second)
    {
        this.First = first;
        this.Second = second;
    }

    public T First { get; set; }

    public U Second { get; set; }
};

using System;

/// <summary>Holds the last unhandled error of the application for the error page.</summary>
public static class Utilities
{
    public static Exception LastError { get; set; }
}

/*
 * Exception for a configuration entry that exists but has no value for the current platform;
 * LeaderboardManager throws it.
 */
using UnityEngine;
using System;

public class MissingValueInConfigurationException : Exception
{
    public MissingValueInConfigurationException() { }
    public MissingValueInConfigurationException(string message) : base(message) { }
    public MissingValueInConfigurationException(string message, Exception inner) : base(message, inner) { }
}

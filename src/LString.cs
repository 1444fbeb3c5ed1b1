/*
 * Fixed text keys for exit and instructions; each value equals its field name.
 */
using UnityEngine;

public class LString
{
    public static string EXIT_TEXT = "EXIT_TEXT";
    public static string INSTRUCTIONS_TEXT = "INSTRUCTIONS_TEXT";
    public static string EXIT = "EXIT";
    public static string INSTRUCTIONS = "INSTRUCTIONS";
}

/*
 * Difficulty levels, numbered upward from Easy = 1 to Crazy = 5.
 */
using UnityEngine;

public class literalDataSet {
    public enum DifficultyType {
        Easy = 1,
        Normal,
        Hard,
        VeryHard,
        Crazy,
    }
}

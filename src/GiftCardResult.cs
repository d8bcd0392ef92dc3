/*
 * Holds a success flag and a diamond count as a plain result.
 */
using UnityEngine;

public class GiftCardResult {
    public bool _success;
    public int _diamond_count;
}

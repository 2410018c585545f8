/*
 * Extension helpers that search a transform's ancestors by tag, find a component on an object or
 * its parents, and show or hide a CanvasGroup. They also shuffle arrays and queues, add to counts
 * in a dictionary, and format large numbers with a scale suffix. The only shared state is the
 * suffix table, which the first format call fills and later calls read by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Extension_Methods_CS {

    /// <summary>
    /// Finds the parent with a given tag
    /// </summary>
    public static Transform FindParentWithTag(this Transform fromTransform, string tag) {
        // The search starts with the transform itself, so a tagged transform returns itself. It
        // returns null once it passes the root without a match.
        Transform t = fromTransform;
        while(t != null) {
            if(t.CompareTag(tag)) {
                return t;
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Checks the component's own object first and only then walks up. GetComponentInParent also
    /// checks the object itself before its parents.
    /// </summary>
    public static T GetComponentInObjectOrParent<T>(this Component c) {
        T temp = c.GetComponent<T>();
        if(temp == null) {
            temp = c.GetComponentInParent<T>();
        }
        return temp;
    }

    /// <summary>
    /// Makes the group visible at the given alpha, which defaults to 1, and lets it receive
    /// raycasts and input.
    /// </summary>
    public static void ActivateCanvas(this CanvasGroup canvas, float alpha = 1f) {
        canvas.alpha = alpha;
        canvas.blocksRaycasts = true;
        canvas.interactable = true;
    }

    /// <summary>
    /// Hides the group fully and stops it from blocking raycasts or taking input.
    /// </summary>
    public static void DeactivateCanvas(this CanvasGroup canvas) {
        canvas.alpha = 0f;
        canvas.blocksRaycasts = false;
        canvas.interactable = false;
    }

    /// <summary>
    /// Shuffles in place with the Fisher-Yates method. A length of 0 shuffles the whole array, and
    /// any other positive value shuffles only the first length elements. A value above the array's
    /// length throws IndexOutOfRangeException. For three elements, a random k from 0 to 2 swaps
    /// into slot 2, then a random k from 0 to 1 swaps into slot 1, and the loop stops at n = 1.
    /// Arrays of zero or one element stay unchanged.
    /// </summary>
    public static void Shuffle<T>(this T[] array, int length = 0) {
        int n = 0;
        System.Random rng = new System.Random();
        if(length == 0) {
            n = array.Length;
        } else {
            n = length;
        }

        while(n > 1) {
            // k is index.
            int k = rng.Next(n);
            // us the element at the end of an ordinary list to reshuffle
            n = n - 1;
            T value = array[n];
            array[n] = array[k];
            array[k] = value;
        }
    }

    /// <summary>
    /// Returns a shuffled copy of the queue's items, taken in dequeue order. The queue itself is
    /// not modified.
    /// </summary>
    public static T[] RandomizeQueque<T>(this Queue<T> queque) {
        var list = queque.ToArray();
        list.Shuffle();
        return list;
    }

    /// <summary>
    /// Adds value to an existing entry or inserts a new one. For example, {a: 2} with (a, 3)
    /// becomes {a: 5}, and (b, 3) adds b = 3.
    /// </summary>
    public static void UpdateDictionaryNewKeyIfNotExist<K>(this Dictionary<K, int> dictionary, K key, int value) {
        if(dictionary.ContainsKey(key)) {
            dictionary[key] += value;
        } else {
            dictionary.Add(key, value);
        }
    }

    /// <summary>
    /// Suffix table. Index i holds the suffix for a value divided by 1000 i times: index 0 is
    /// empty, 1 is K, 2 is M and 3 is B. From index 4 on, the entries are two-letter codes in
    /// alphabetical order.
    /// </summary>
    static string[] coinsScaleSymbols = new string[104];
    /// <summary>
    /// Becomes true once SetSymbols has filled the table, so later calls skip the fill.
    /// </summary>
    static bool symbolsSet = false;
    static void SetSymbols() {
        if(symbolsSet == false) {

            int i = 0;
            coinsScaleSymbols[i++] = string.Empty;
            coinsScaleSymbols[i++] = "K";
            coinsScaleSymbols[i++] = "M";
            coinsScaleSymbols[i++] = "B";
            coinsScaleSymbols[i++] = "AA";
            coinsScaleSymbols[i++] = "AB";
            coinsScaleSymbols[i++] = "AC";
            coinsScaleSymbols[i++] = "AD";
            coinsScaleSymbols[i++] = "AE";
            coinsScaleSymbols[i++] = "AF";
            coinsScaleSymbols[i++] = "AG";
            coinsScaleSymbols[i++] = "AH";
            coinsScaleSymbols[i++] = "AI";
            coinsScaleSymbols[i++] = "AJ";
            coinsScaleSymbols[i++] = "AK";
            coinsScaleSymbols[i++] = "AL";
            coinsScaleSymbols[i++] = "AM";
            coinsScaleSymbols[i++] = "AN";
            coinsScaleSymbols[i++] = "AO";
            coinsScaleSymbols[i++] = "AP";
            coinsScaleSymbols[i++] = "AQ";
            coinsScaleSymbols[i++] = "AR";
            coinsScaleSymbols[i++] = "AS";
            coinsScaleSymbols[i++] = "AT";
            coinsScaleSymbols[i++] = "AU";
            coinsScaleSymbols[i++] = "AV";
            coinsScaleSymbols[i++] = "AW";
            coinsScaleSymbols[i++] = "AX";
            coinsScaleSymbols[i++] = "AY";
            coinsScaleSymbols[i++] = "AZ";
            coinsScaleSymbols[i++] = "BA";
            coinsScaleSymbols[i++] = "BB";
            coinsScaleSymbols[i++] = "BC";
            coinsScaleSymbols[i++] = "BD";
            coinsScaleSymbols[i++] = "BE";
            coinsScaleSymbols[i++] = "BF";
            coinsScaleSymbols[i++] = "BG";
            coinsScaleSymbols[i++] = "BH";
            coinsScaleSymbols[i++] = "BI";
            coinsScaleSymbols[i++] = "BJ";
            coinsScaleSymbols[i++] = "BK";
            coinsScaleSymbols[i++] = "BL";
            coinsScaleSymbols[i++] = "BM";
            coinsScaleSymbols[i++] = "BN";
            coinsScaleSymbols[i++] = "BO";
            coinsScaleSymbols[i++] = "BP";
            coinsScaleSymbols[i++] = "BQ";
            coinsScaleSymbols[i++] = "BR";
            coinsScaleSymbols[i++] = "BS";
            coinsScaleSymbols[i++] = "BT";
            coinsScaleSymbols[i++] = "BU";
            coinsScaleSymbols[i++] = "BV";
            coinsScaleSymbols[i++] = "BW";
            coinsScaleSymbols[i++] = "BX";
            coinsScaleSymbols[i++] = "BY";
            coinsScaleSymbols[i++] = "BZ";
            coinsScaleSymbols[i++] = "CA";
            coinsScaleSymbols[i++] = "CB";
            coinsScaleSymbols[i++] = "CC";
            coinsScaleSymbols[i++] = "CD";
            coinsScaleSymbols[i++] = "CE";
            coinsScaleSymbols[i++] = "CF";
            coinsScaleSymbols[i++] = "CG";
            coinsScaleSymbols[i++] = "CH";
            coinsScaleSymbols[i++] = "CI";
            coinsScaleSymbols[i++] = "CJ";
            coinsScaleSymbols[i++] = "CK";
            coinsScaleSymbols[i++] = "CL";
            coinsScaleSymbols[i++] = "CM";
            coinsScaleSymbols[i++] = "CN";
            coinsScaleSymbols[i++] = "CO";
            coinsScaleSymbols[i++] = "CP";
            coinsScaleSymbols[i++] = "CQ";
            coinsScaleSymbols[i++] = "CR";
            coinsScaleSymbols[i++] = "CS";
            coinsScaleSymbols[i++] = "CT";
            coinsScaleSymbols[i++] = "CU";
            coinsScaleSymbols[i++] = "CV";
            coinsScaleSymbols[i++] = "CW";
            coinsScaleSymbols[i++] = "CX";
            coinsScaleSymbols[i++] = "CY";
            coinsScaleSymbols[i++] = "CZ";
            coinsScaleSymbols[i++] = "DA";
            coinsScaleSymbols[i++] = "DB";
            coinsScaleSymbols[i++] = "DC";
            coinsScaleSymbols[i++] = "DD";
            coinsScaleSymbols[i++] = "DE";
            coinsScaleSymbols[i++] = "DF";
            coinsScaleSymbols[i++] = "DG";
            coinsScaleSymbols[i++] = "DH";
            coinsScaleSymbols[i++] = "DI";
            coinsScaleSymbols[i++] = "DJ";
            coinsScaleSymbols[i++] = "DK";
            coinsScaleSymbols[i++] = "DL";
            coinsScaleSymbols[i++] = "DM";
            coinsScaleSymbols[i++] = "DN";
            coinsScaleSymbols[i++] = "DO";
            coinsScaleSymbols[i++] = "DP";
            coinsScaleSymbols[i++] = "DQ";
            coinsScaleSymbols[i++] = "DR";
            coinsScaleSymbols[i++] = "DS";
            coinsScaleSymbols[i++] = "DT";
            coinsScaleSymbols[i++] = "DU";
            symbolsSet = true;
        }
    }

    /// <summary>
    /// Divides by 1000 until it shows under 1000 and appends the suffix for that step count. For
    /// example, 1,234,567 gives 1.23M and 999 gives 999. Values under 1000 are truncated to an
    /// integer, not rounded.
    /// </summary>
    public static string getStringWithSymbol(this double d) {
        if(symbolsSet == false) {
            SetSymbols();
        }
        // i counts how many times the value was divided by 1000, and it indexes coinsScaleSymbols.
        // Negative values never pass the 1000 test, so -5000 prints as -5000 with no suffix.
        int i = 0;
        // Compared as N2 will show it, so 999,999 steps up to 1.00M rather than showing 1,000.00K.
        while(Math.Round(d, 2, MidpointRounding.AwayFromZero) >= 1000) {
            d /= 1000;
            i++;
        }

        if(i > 0) {
            // N2 uses the current culture's separators, so the decimal mark in a result such as
            // 1.23M depends on the culture.
            return d.ToString("N2") + coinsScaleSymbols[i];
        } else {
            return ((long)d).ToString() + coinsScaleSymbols[i];
        }
    }
}

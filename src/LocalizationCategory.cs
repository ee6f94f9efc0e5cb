/*
 * Serializable records that hold one string per key for each supported language, plus cebola
 * variants and a category. LocalizationValues wraps an array of them so the whole list can be
 * serialized as a single object.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

[Serializable]
public class LocalizedValue
{
    public string key;
    public string developer;
    public string portuguese;
    public string english;
    public string spanish;
    public string cebolaPortuguese;
    public string cebolaEnglish;
    public string cebolaSpanish;
    public string category;

    /// <summary>
    /// The parameterless constructor lets serializers create empty instances; the other constructor
    /// leaves category unset.
    /// </summary>
    public LocalizedValue() { }

    public LocalizedValue(string key, string developer,
        string portuguese, string english, string spanish,
        string cebolaPortuguese, string cebolaEnglish, string cebolaSpanish)
    {
        this.key = key;
        this.developer = developer;
        this.portuguese = portuguese;
        this.english = english;
        this.spanish = spanish;
        this.cebolaPortuguese = cebolaPortuguese;
        this.cebolaEnglish = cebolaEnglish;
        this.cebolaSpanish = cebolaSpanish;
    }
}

[Serializable]
public class LocalizationValues
{
    public LocalizedValue[] values;
}

/*
 * Pairs an id with its array of text strings.
 */
using UnityEngine;

public class TextData {


    public string id;
    public string[] text;

    public TextData(string id, string[] text)
    {
        this.id = id;
        this.text = text;
    }
}

/*
 * Holds a message to display: an id, a size, whether a background is shown, the text, and an
 * optional background texture. The parameterless constructor gives zero id and size, no
 * background, empty text and a null texture, and every field can be changed later through its
 * property.
 */
using UnityEngine;

public class Message {

    private int id;
    private int size;
    private bool background;
    private string text;
    private Texture2D imageBackground;

    public Message() {
        id = 0;
        size = 0;
        background = false;
        text = string.Empty;
        imageBackground = null;
    }

    public Message(int _id, int _size, bool _background, string _text, Texture2D _imageBackground) {
        id = _id;
        size = _size;
        background = _background;
        text = _text;
        imageBackground = _imageBackground;
    }

    public int Id {
        get { return id; }
        set { id = value; }
    }

    public int Size {
        get { return size; }
        set { size = value; }
    }

    public bool Background {
        get { return background; }
        set { background = value; }
    }

    public string Text {
        get { return text; }
        set { text = value; }
    }

    public Texture2D ImageBackground {
        get { return imageBackground; }
        set { imageBackground = value; }
    }
}

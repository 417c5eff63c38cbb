/*
 * Holds one social friend entry: id, name, score, avatar texture, whether the image has loaded,
 * and whether the entry is the local user. The name setter and the constructor keep croppedName in
 * step with name.
 */
using UnityEngine;

public class SocialFriend
{
    private string userId = string.Empty;
    private string name = string.Empty;
    private string croppedName = string.Empty;
    private int score = 0;

    private Texture2D image;
    private bool imageLoaded = false;

    private bool isMe;

    public SocialFriend(string _userId, string _name, int _score, Texture2D _image, bool _imageLoaded, bool _isMe)
    {
        userId = _userId;
        name = _name;
        score = _score;
        image = _image;
        imageLoaded = _imageLoaded;
        isMe = _isMe;

        CropName();
    }

    public bool IsMe
    {
        get { return isMe; }
        set { isMe = value; }
    }

    public string UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public string CroppedName
    {
        get { return croppedName; }
    }

    public bool ImageLoaded
    {
        get { return imageLoaded; }
        set { imageLoaded = value; }
    }

    public Texture2D Image
    {
        get { return image; }
        set { image = value; }
    }

    public string Name
    {
        get { return name; }
        set
        {
            name = value;
            CropName();
        }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>
    /// Stores a fetched avatar and marks it loaded, for callers to use once the texture arrives.
    /// </summary>
    public void OnImageFetched(Texture2D texture)
    {
        image = texture;
        imageLoaded = true;        
    }

    void CropName()
    {
        // Names over 12 characters keep their first 11 plus a dot. A 15-character name becomes 12
        // characters; names of 12 or fewer are kept whole.
        croppedName = name.Length > 12 ? name.Substring(0, 11) + "." : name;
    }

}

/*
 * Records this object's local position under its sprite name in "names.txt", a colon-separated
 * file in the working directory. If the name already exists, the three fields after it are
 * overwritten in place. Otherwise a line ":name:x:y:z:" is appended, and if the file does not
 * exist it is created with just that line.
 */
using UnityEngine;
using System;
using System.IO;

public class PositionPrinter : MonoBehaviour {
    private bool foundName = false;
    string[] curText;
    string mySpriteName;
	// Use this for initialization
	public void Start () {
        
        if (GetComponent<SpriteRenderer>().sprite != null)
        {
            mySpriteName = GetComponent<SpriteRenderer>().sprite.name;
            print(mySpriteName);
        }
        else
        {
            Debug.LogError("no sprite attached to sprite renderer!");
            return;
        }

        if (File.Exists("names.txt"))
        {
            print("File exist");
            string str = File.ReadAllText("names.txt");
            // After splitting on colons, each name is followed by its x, y and z fields. A line
            // break ends up in the field after z; for example, ":a:1:2:3:" plus a newline splits
            // into "", "a", "1", "2", "3" and the line break.
            curText = str.Split(':');
            for (int i = 0; i < curText.Length; i++)
            {
                if(curText[i] == mySpriteName)
                {
                    print(mySpriteName);
                    foundName = true;
                    // Three fields must follow the name. Every matching occurrence is rewritten,
                    // and a name too close to the end is marked found but left unchanged.
                    if (i + 3 < curText.Length)
                    {
                        curText[i + 1] = transform.localPosition.x.ToString();
                        curText[i + 2] = transform.localPosition.y.ToString();
                        curText[i + 3] = transform.localPosition.z.ToString();
                        File.WriteAllText("names.txt", string.Join(":", curText));
                    }
                }
            }
            if (!foundName)
            {
                print(mySpriteName);
                string line = ":" + mySpriteName + ":" +
                    transform.localPosition.x + ":" +
                    transform.localPosition.y + ":" +
                    transform.localPosition.z + ":";
                using (StreamWriter sw = new StreamWriter("names.txt", true))
                {
                    sw.WriteLine(line);
                    foundName = true;
                }
            }
        }
        else
        {
            using (StreamWriter sw = new StreamWriter("names.txt", false))
            {
                sw.WriteLine(":" + mySpriteName + ":" +
                    transform.localPosition.x + ":" +
                    transform.localPosition.y + ":" +
                    transform.localPosition.z + ":");
            }
        }
	}
}

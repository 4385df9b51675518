using UnityEngine;
using UnityEngine.UI;

public class PosRandomiser : MonoBehaviour
{


    public Transform[] childPoses;

    private int[] tempPoses;

    private int counter;

    // Use this for initialization
    void Start()
    {
        childPoses = new Transform[6];

        tempPoses = new int[]{0,1,2,3,4,5};

        UnityEngine.UI.Button[] children = transform.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].gameObject.name.Contains("pos"))
            {
                childPoses[counter] = children[i].transform;
                counter++;
            }
        }

        Vector3[] tempVector = new Vector3[6];

        for (int i = 0; i < tempVector.Length; i++)
        {
            tempVector[i] = childPoses[i].position;
        }

        ShuffleArray(tempPoses);

        for (int i = 0; i < tempPoses.Length; i++)
        {
            childPoses[i].position = tempVector[tempPoses[i]];
        }

    }


    int[] ShuffleArray(int[] array)
    {
        System.Random rand = new System.Random();

        for (int i = array.Length; i > 0;i --)
        {
            int randIndex = rand.Next(i); // Pick a random object in the pack which isn't already 'chosen'
            int tempItem = array[randIndex]; // Swap the random object with the find of the heap (this is a swap without declaring a new array)
            array[randIndex] = array[i-1];
            array[i-1] = tempItem;
        }

        return array;
    }

}

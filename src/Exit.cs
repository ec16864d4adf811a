using UnityEngine;

public class Exit : MonoBehaviour
{


    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so holding Escape quits.
        if (Input.GetKey("escape"))
        {
            Application.Quit();

        }

    }
}

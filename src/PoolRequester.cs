/*
 * Creates a 20-slot pool named "new Pool" and fills it from the stuff object, then activates one
 * pooled object on each press of Space.
 */
using ELLATRA.Utils;
using UnityEngine;

public class PoolRequester : MonoBehaviour
{
    [SerializeField]
    GameObject stuff;

    private void Start()
    {
        ObjectPooling.CreatePool<GameObject>("new Pool", 20);
        ObjectPoolingHelper.PopulatePool(new ObjectPoolRequest("new Pool", 20, stuff));
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameObject theObject;
            // Get can leave theObject null, so it is checked before being activated.
            ObjectPooling.Get(out theObject, "new Pool");

            if (theObject != null)
                theObject.SetActive(true);
        }
    }
}

using UnityEngine;

public class appleAction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

     /// <summary>
     /// Called by name through SendMessage from playerMove when the player touches an apple, so the
     /// method name must stay "Die".
     /// </summary>
     void Die()
    {
      Destroy(gameObject);  
    }
}

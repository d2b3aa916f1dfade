using UnityEngine;

/// <summary>
/// Holds only the latest trigger overlap. A second overlap replaces the first, and any exit clears
/// both fields.
/// </summary>
public class Connection : MonoBehaviour
{
    public GameObject objColidido;
    public bool colisao;

    // Start is called before the first frame update
    void Start()
    {
        colisao = false;
        objColidido = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collision){
        colisao = true;
        objColidido = collision.transform.gameObject;
    }

    private void OnTriggerExit(Collider collisionInfo){
        colisao = false;
        objColidido = null;
    }
    
}

/*
 * Lets a piece disconnect from whatever it is joined to and reconnect later. DesativarConexoes
 * first clears every touching Connection child on both sides and hides it, breaks up the former
 * group if only one member is left, and gives the piece a Rigidbody. It then starts a timer that
 * Update advances each frame. Once the timer passes 2 seconds, the hidden connector children are
 * shown again so the piece can join other pieces.
 */
using UnityEngine;

public class TST_ObjetoInteragivel : MonoBehaviour
{
    public float connectionDesligadosTempo;
    public bool connectionDesligados;

    // Start is called before the first frame update
    void Start()
    {
        connectionDesligadosTempo = 0;
        connectionDesligados = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(connectionDesligados){
            VerificarLigacoes();
        }
    }

    private void VerificarLigacoes(){
        // The check runs before the increment, so connectors reappear on the first frame after the
        // timer has already passed 2 seconds.
        if(connectionDesligadosTempo > 2){
            AtivaConexoes();
        }
        connectionDesligadosTempo += Time.deltaTime;
    }

    private void AtivaConexoes(){
        foreach (Transform filho in transform){
            if(filho.GetComponent<Connection>()){
                filho.gameObject.SetActive(true);
            }
        }
        connectionDesligados = false;
    }

    public void DesativarConexoes(){
        Transform parentGO = transform.parent;
        // The piece is unparented before its children are walked, so the former parent's
        // childCount below no longer counts it.
        transform.parent = null;
        foreach(Transform filho in transform){
            Connection dadosSelf = filho.GetComponent<Connection>();
            if(dadosSelf.colisao){
                dadosSelf.objColidido.GetComponent<Connection>().colisao = false;
                dadosSelf.objColidido.GetComponent<Connection>().objColidido = null;
                dadosSelf.objColidido = null;
                dadosSelf.colisao = false;
                filho.gameObject.SetActive(false);
            }
        }

        // Example: a group of two pieces loses one, leaving childCount 1. The remaining piece is
        // freed, gets its own Rigidbody and is unparented, and the empty group object is
        // destroyed.
        if(parentGO != null && parentGO.childCount == 1){
            Transform unicoFilho = parentGO.GetChild(0);
            foreach(Transform filho in unicoFilho){
                Connection dadosSelf = filho.GetComponent<Connection>();
                dadosSelf.objColidido = null;
                dadosSelf.colisao = false;
            }
            if(unicoFilho.gameObject.GetComponent<Rigidbody>() == null){
                unicoFilho.gameObject.AddComponent<Rigidbody>();
            }
            unicoFilho.parent = null;
            Destroy(parentGO.gameObject);
        }

        connectionDesligadosTempo = 0;
        connectionDesligados = true;

        if(gameObject.GetComponent<Rigidbody>() == null){
            gameObject.AddComponent<Rigidbody>();
        }
    }
}

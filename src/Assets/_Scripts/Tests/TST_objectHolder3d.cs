/*
 * Picks up, carries and snaps together physics pieces seen through the screen centre. Left click
 * casts a ray from the middle of the main camera. It climbs parents tagged with objectGroupTag, so
 * a whole group is grabbed, and turns off gravity. Each frame the held piece is pushed by velocity
 * toward a point in front of the camera. While it moves, VerificaConexao looks for a Connection
 * child touching another piece. If one is touching, it aligns the held piece to that piece, puts
 * both into a shared group object and releases it. Right click calls DesativarConexoes on the
 * piece under the crosshair.
 */
using System.Collections.Generic;
using UnityEngine;

public class TST_objectHolder3d : MonoBehaviour
{
    [SerializeField][Range(1f,50f)] private float velocidadeGeral = 40f;
    [SerializeField] private LayerMask objects;
    [SerializeField] private string objectGroupTag;
    [SerializeField][Range(1f, 100f)] private float alcanceInicial = 30f;

    [SerializeField] GameObject objetoSegurado;
    private float distanciaDoObjeto;
    private float alcance;
    private bool objetoEmGrupo;

    // Use this for initialization
    void Start()
    {
        objetoSegurado = null;
    }

    // Update is called once per frame
    void Update()
    {
        VerificarInput();

        if(objetoSegurado != null) {
            MoverObjeto();
        }
    }

    private void VerificarInput() {
        // The range is reset every frame, so the shorter hit distance stored while grabbing lasts
        // only for that frame.
        alcance = alcanceInicial;

        if (Input.GetMouseButtonDown(0))
        {
            VerificaSePossivelSegurar();
        }
        if (Input.GetMouseButtonUp(0)) {
            SoltarObjeto();
        }

        if(Input.GetMouseButtonDown(1)){
            DesconectarObjetos();
        }
    }

    private void DesconectarObjetos(){
        RaycastHit hit;
        bool posDetectada = Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit, alcance, objects);
        if (posDetectada)
        {
            hit.collider.gameObject.GetComponent<TST_ObjetoInteragivel>().DesativarConexoes();
        }
        objetoEmGrupo = false;
    }

    private void VerificaSePossivelSegurar() {
        RaycastHit hit;
        bool posDetectada = Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit, alcance, objects);
        if (posDetectada)
        {
            alcance = hit.distance;
            // A grabbed child of a group resolves to the top-most group-tagged ancestor, so the
            // group's Rigidbody is the one moved.
            GameObject objetoDetectado = BuscarObjetoPai(hit.collider.gameObject);
            SegurarObjeto(objetoDetectado);
        }
    }

    private GameObject BuscarObjetoPai(GameObject objeto){
        if(objeto.transform.parent == null){
            return objeto;
        }else{
            // Recursion stops at the first parent that is not tagged as a group, or at the scene
            // root.
            if(objeto.transform.parent.tag != objectGroupTag){
                return objeto;
            }
            objeto = objeto.transform.parent.gameObject;
            return BuscarObjetoPai(objeto);
        }
    }

    private void MoverObjeto() {
        
        Vector3 posicaoOriginal = objetoSegurado.transform.position;
        // The target point is fixed at the camera-to-object distance recorded when the piece was
        // grabbed, so the piece follows the view direction.
        Vector3 posicaoTemp = Camera.main.transform.position + Camera.main.transform.forward * distanciaDoObjeto;
        Rigidbody rb = objetoSegurado.GetComponent<Rigidbody>();
        rb.angularVelocity = Vector3.zero;
        Vector3 direcao = (posicaoTemp - posicaoOriginal).normalized;
        float forca = Vector3.Distance(posicaoTemp, posicaoOriginal);
        // Velocity scales with distance, capped at 5. Example: distance 2, velocidadeGeral 40 and
        // a fixedDeltaTime of 0.02 give 40*2*0.02*10 = 16 units/s. Below 0.1 the piece is stopped
        // so it does not jitter around the target.
        forca = Mathf.Clamp(forca,0f, 5f);
        // Because && short-circuits, held groups are never pushed and never checked for
        // connections. For a single piece, VerificaConexao runs every frame and may snap and
        // release it before any velocity is set.
        if(objetoSegurado.tag != null && objetoSegurado.tag != objectGroupTag && !VerificaConexao(objetoSegurado)){
            if (forca > 0.1f) {
                rb.velocity = direcao * velocidadeGeral * forca * Time.fixedDeltaTime * 10f;
            }
            else {
                rb.velocity = Vector3.zero;
            }
        }
    }


    /// <summary>
    /// Collects pieces whose layer is in the objects mask, descending into group-tagged children.
    /// Example: layer 8 tests bit 1&lt;&lt;8 = 256 of the mask.
    /// </summary>
    private List<GameObject> BuscaConexoesEmObjsFilhos(GameObject objeto){
        List<GameObject> conexoes = new List<GameObject>();
        foreach(Transform filho in objeto.transform){
            if(filho.gameObject.tag == objectGroupTag){
                conexoes.AddRange(BuscaConexoesEmObjsFilhos(filho.gameObject));
            }else if (((1 << filho.gameObject.layer) & objects) != 0){
                conexoes.Add(filho.gameObject);
            }
        }
        return conexoes;
    }


    private void AjustarRotacao(GameObject objeto)
    {
        // Mathf.Repeat wraps each Euler angle into [0, 360); for example -90 becomes 270.
        Vector3 eulerAngles = objeto.transform.eulerAngles;
        eulerAngles.x = Mathf.Repeat(eulerAngles.x, 360f);
        eulerAngles.y = Mathf.Repeat(eulerAngles.y, 360f);
        eulerAngles.z = Mathf.Repeat(eulerAngles.z, 360f);
        objeto.transform.eulerAngles = eulerAngles;
    }

    private bool VerificaConexao(GameObject objetoSegurado){
        List<GameObject> objetosSendoConferidos = new List<GameObject>();
        if(objetoSegurado.tag != objectGroupTag){
            objetosSendoConferidos.Add(objetoSegurado);
        }
        foreach(GameObject objeto in objetosSendoConferidos){
            foreach(Transform childObj in objeto.transform){
                Connection dadosSelf = childObj.GetComponent<Connection>();
                if(dadosSelf && dadosSelf.colisao){
                    Transform  parentObjConectado = dadosSelf.objColidido.transform.parent;
                    // This skips a contact whose other piece already sits in the same group as the
                    // held piece, so pieces that are already joined do not snap again.
                    if(parentObjConectado != null && objeto.transform.parent != null && parentObjConectado.parent != null && parentObjConectado.parent.gameObject.tag == objectGroupTag && objeto.transform.parent == parentObjConectado.parent){
                        continue;
                    }
                    AjustarRotacao(dadosSelf.objColidido);
                    AjustarRotacao(childObj.gameObject);
                    Vector3 objMovement = dadosSelf.objColidido.transform.position - childObj.position;
                    // The rotation that maps the held connector's rotation onto the other
                    // connector's rotation is applied to the whole held piece. The offset measured
                    // before the rotation is then added.
                    Quaternion diferencaRotacao = dadosSelf.objColidido.transform.rotation * Quaternion.Inverse(childObj.rotation);
                    // Rotacionar e mover o objeto
                    objetoSegurado.transform.rotation = diferencaRotacao * objetoSegurado.transform.rotation;
                    objetoSegurado.transform.position += objMovement;
                    if(objetoSegurado.tag != objectGroupTag){
                        // Destroy takes effect after the current frame, so SoltarObjeto below can
                        // still read this Rigidbody.
                        Destroy(objetoSegurado.GetComponent<Rigidbody>());
                    }
                    GameObject objConectado = parentObjConectado.gameObject;
                    
                    // The other piece's parent decides the grouping. With a non-group parent or no
                    // parent, a new group is made. With a group parent, the held piece joins that
                    // group.
                    if(objConectado.transform.parent){
                        if(objConectado.transform.parent.gameObject.tag != objectGroupTag){
                            if(objetoSegurado.tag != objectGroupTag){
                                CriarNovoGrupo(objConectado, objetoSegurado);
                            }else{
                                objConectado.transform.parent = objetoSegurado.transform;
                            }
                        }else{
                            if(objetoSegurado.tag != objectGroupTag){
                                objetoSegurado.transform.parent = objConectado.transform.parent;
                            }else{
                                UnificarGrupos(objConectado, objetoSegurado);
                            }
                        }
                    }else{
                        if(objetoSegurado.tag == objectGroupTag){
                            objConectado.transform.parent = objetoSegurado.transform;
                        }else if(objetoSegurado.tag != objectGroupTag){
                            CriarNovoGrupo(objConectado, objetoSegurado);
                        }
                    }
                    // Setting this before releasing keeps SoltarObjeto from turning gravity back
                    // on.
                    objetoEmGrupo = true;
                    SoltarObjeto();
                    return true;
                }
            }
        }
        return false;
    }

     private void UnificarGrupos(GameObject objConectado, GameObject objetoSegurado){
        List<GameObject> filhosObjSegurado = new List<GameObject>();
        // Children are copied to a list first, because reparenting while enumerating the transform
        // would change the set being walked.
        foreach(Transform filho in objetoSegurado.transform){
            filhosObjSegurado.Add(filho.gameObject);
        }

        foreach(GameObject filhoObjetoSegurado in filhosObjSegurado){
            filhoObjetoSegurado.transform.parent = objConectado.transform.parent;
        }

        Destroy(objetoSegurado);
    }
    /// <summary>
    /// The new group takes the held piece's pose and holds the only Rigidbody. The other piece's
    /// body is removed here and the held piece's body was removed by the caller.
    /// </summary>
    private void CriarNovoGrupo(GameObject objConectado, GameObject objetoSegurado){
        GameObject groupBase = new GameObject();
        groupBase.name = "Grupo De Objetos";
        groupBase.transform.position = objetoSegurado.transform.position;
        groupBase.transform.rotation = objetoSegurado.transform.rotation;
        groupBase.tag = objectGroupTag;
        groupBase.AddComponent<Rigidbody>();
        objetoSegurado.transform.parent = groupBase.transform;
        objConectado.transform.parent = groupBase.transform;
        Destroy(objConectado.GetComponent<Rigidbody>());
    }

    private void SegurarObjeto(GameObject objeto) {
        objetoSegurado = objeto;
        distanciaDoObjeto = Vector3.Distance(Camera.main.transform.position, objeto.transform.position);
        objetoSegurado.GetComponent<Rigidbody>().useGravity = false;
        objetoEmGrupo = false;
    }

    private void SoltarObjeto() {
        if (objetoSegurado != null) {
            Rigidbody rb = objetoSegurado.GetComponent<Rigidbody>();
            if(!objetoEmGrupo){
                rb.useGravity = true;
            }
            // Each velocity axis is clamped to ±3 so a piece does not fly off on release; for
            // example (10, -1, 0) becomes (3, -1, 0).
            rb.velocity = new Vector3(Mathf.Clamp(rb.velocity.x, -3f, 3f), Mathf.Clamp(rb.velocity.y, -3f, 3f), Mathf.Clamp(rb.velocity.z, -3f, 3f));
            objetoSegurado = null;
        }
    }
}

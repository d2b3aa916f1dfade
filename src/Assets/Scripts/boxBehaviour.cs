using UnityEngine;

public class boxBehaviour : MonoBehaviour
{
    //Se a caixa está sendo carregada, será atribuido no editor
    //A posição do jogador
    //O transform da posição da caixa quando está sendo carregada
    //O transform do tapete em que a caixa deve ser colocada.
    public bool carrying;
    
    public GameObject player;

    public Transform carryingPos;
    public Transform tapeteDepo;
    public Transform tapeteCab;
    
    Canvas inventarioCaixa;

    public string onde;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //Se a caixa estiver sendo carregada ela estará segurando, e será colocada em cima da posição
        //do objeto carryingpos, será posicionado em primeira pessoa
        if(carrying)
        {
            // Every frame while carried, the box copies carryingPos. Its collider becomes a
            // trigger, and SoltarCaixa does not turn that back.
            transform.position = carryingPos.position;
            transform.rotation = carryingPos.rotation;
            GetComponent<Collider>().isTrigger = true;
        }



    } 

    //quando o jogador solta (onclick), a caixa será posicionada em cima do tapete da onde o jogador está
    public void SoltarCaixa()
    {
        if (player.GetComponent<FPSController>().onde == "deposito") 
        {
            // The box rests 0.25 units above the mat. It keeps only the yaw and roll of
            // carryingPos, with pitch set to 0.
            transform.position = new Vector3(tapeteDepo.position.x, tapeteDepo.position.y + .25f, tapeteDepo.position.z);
            // Doubling undoes the halving in PegarCaixa. Calls must pair up or the scale drifts,
            // e.g. two pickups and one drop leave it at half size.
            transform.localScale *= 2;
            transform.rotation= Quaternion.Euler(0, carryingPos.rotation.eulerAngles.y, carryingPos.rotation.eulerAngles.z);
        
            carrying = false;

            player.GetComponent<FPSController>().sController.TocarAudio("soltar caixa");
        }
        else if (player.GetComponent<FPSController>().onde == "cabine")
        {
            transform.position = new Vector3(tapeteCab.position.x, tapeteCab.position.y + .25f, tapeteCab.position.z);
            transform.rotation = Quaternion.Euler(0, carryingPos.rotation.eulerAngles.y, carryingPos.rotation.eulerAngles.z);
            transform.localScale *= 2;

            carrying = false;

            player.GetComponent<FPSController>().sController.TocarAudio("soltar caixa");
        }
        else
            carrying = true;
    }


    //quando o jogador pega a caixa (onclick), a caixa será posicionada em primeira pessoa, terá seu tamanho diminuido.
    public void PegarCaixa()
    {
        // Halves the scale on every call, even if the box is already carried.
        transform.localScale /= 2;
        carrying = true;
    }
}

using UnityEngine;

public class droneController : MonoBehaviour
{
    [SerializeField]
    private Transform centerObject;
    [SerializeField]
    private Quaternion droneRotation;
    [SerializeField]
    private float speedX, speedY;

    [SerializeField]
    private float minY, maxY;

    [SerializeField]
    private float minX, maxX;

    //Booleanas para verificar se o jogador está com o tablet em mão ou não
    public bool isHolding;

    public GameObject player;

    void Start()
    {
        //Pega a rotação atribuida na inspector
        droneRotation = centerObject.rotation;
            
    }

    private void FixedUpdate()
    {
        //Copia o valor booleana da variavel isHolding do FPSController
        isHolding = player.GetComponent<FPSController>().isHoldingTablet;

        //Caso esteja segurando o tablet, ele irá mover o drone
        if (isHolding)
        {

            float moverX=Input.GetAxisRaw("Vertical");
            float moverY=Input.GetAxisRaw("Horizontal");



            // Only the sign of the axis matters. Each fixed step moves speedX * deltaTime degrees,
            // e.g. speed 30 with a 0.02 step gives 0.6 degrees.
            if (moverX > 0) 
            {
                // The vertical axis changes pitch (x), limited by minY..maxY. eulerAngles.x is
                // read back in 0..360, so a small negative pitch reads near 360 before the clamp.
                droneRotation = Quaternion.Euler(Mathf.Clamp(droneRotation.eulerAngles.x + 1 * speedX * Time.deltaTime, minY, maxY), droneRotation.eulerAngles.y , droneRotation.eulerAngles.z);
            }
            else if(moverX<0)
            {
                droneRotation = Quaternion.Euler(Mathf.Clamp(droneRotation.eulerAngles.x - 1 * speedX * Time.deltaTime, minY, maxY), droneRotation.eulerAngles.y , droneRotation.eulerAngles.z);

            }


            if(moverY>0)
            {
                // A positive horizontal axis lowers yaw, limited by minX..maxX.
                droneRotation = Quaternion.Euler(droneRotation.eulerAngles.x, Mathf.Clamp(droneRotation.eulerAngles.y - 1 * speedY * Time.deltaTime, minX, maxX), droneRotation.eulerAngles.z);
            }
            else if(moverY<0)
            {
                droneRotation = Quaternion.Euler(droneRotation.eulerAngles.x, Mathf.Clamp(droneRotation.eulerAngles.y + 1 * speedY * Time.deltaTime, minX, maxX), droneRotation.eulerAngles.z);
            }
                // Applied every fixed step while holding the tablet, even with no input.
                centerObject.rotation = droneRotation;

        }


    }
}

/*
 * Runs a first-person player each frame: mouse look, walking with gravity, and context actions
 * picked by raycasts from the screen centre against layer masks. The player is either standing or
 * seated in the chair. Standing allows picking up to five items into the box, opening the box
 * menu, and carrying or dropping the box. Seated allows holding the tablet for the drone view,
 * using the computer camera, and pinning photos to the board. The flags isSitting,
 * isHoldingTablet, computerView and isSeeingBoxInventory are the shared state that choose the
 * branch and lock or free the cursor. Hints go through uiController on gameController, trigger
 * volumes set onde, and once faseEnd is set most raycast actions stop and the exit door becomes
 * usable.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class FPSController : MonoBehaviour
{
    public bool isSitting;
    public bool isHoldingTablet;
    public bool computerView;
    public bool isSeeingBoxInventory;
    /// <summary>
    /// Set by levelGuess.TirarFoto when every item is completed. It turns off the chair, item, box,
    /// tablet, computer and photo raycasts and turns on the door check.
    /// </summary>
    public bool faseEnd;
   

    /// <summary>
    /// Hidden whenever the tablet is put back on the table.
    /// </summary>
    public GameObject textoSemRef;

    public GameObject cadeiraObject;
    public GameObject tabletObject;
    public GameObject blackBoardObject;
    public GameObject caixaObject;
    public GameObject gameMenu;

    /// <summary>
    /// Its Image sprite is replaced every frame while the tablet is held, to show how well the
    /// drone is aimed.
    /// </summary>
    public GameObject bordaDrone;

    public GameObject inventarioCaixa;

    public GameObject gameController;

    public Camera playerCamera;
    public Camera droneCamera;
    /// <summary>
    /// Overwritten with botoesUI.cameraLousa and disabled each time the tablet is picked up or put
    /// down.
    /// </summary>
    public Camera referenceCamera;
    public Camera computerCamera;
    public Camera menuCaixaCamera;

    public AudioSource playerAudioSource;
    public AudioSource droneAudioSource;

    public Canvas cameraMenu;

    public BotoesUI botoesUI;

    private Animator animator;
    private CharacterController characterController;
    /// <summary>
    /// Chosen from the ValidaPosicaoDrone result: 1 selects spriteBordaBoa, 2 or 3 select
    /// spriteBordaMuitoBoa, and any other value selects this empty border.
    /// </summary>
    public Sprite spriteBordaVazia;
    public Sprite spriteBordaBoa;
    public Sprite spriteBordaMuitoBoa;
    public levelGuess levelGuess;


    public Transform carryingPos;
    public float walkingSpeed = 7.5f;
    public float runningSpeed = 11.5f;
    public float jumpSpeed = 8.0f;
    /// <summary>
    /// Subtracted from vertical speed once per second of airtime, applied per frame through
    /// Time.deltaTime.
    /// </summary>
    public float gravity = 20.0f;

    public float lookSpeed = 2.0f;
    /// <summary>
    /// Pitch limit in degrees; rotationX is clamped to the range from -lookXLimit to +lookXLimit.
    /// </summary>
    public float lookXLimit = 45.0f;

    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Captured in Start so MoveTabletToTable can put the tablet back where the scene placed it.
    /// </summary>
    private Vector3 tabletPos;
    [HideInInspector]
    public bool canMove = true;
    /// <summary>
    /// Accumulated camera pitch in degrees, kept across frames so clamping applies to the total.
    /// </summary>
    public float rotationX = 0;

    /// <summary>
    /// Each mask limits one interaction raycast, so an object is only found on its own layer.
    /// </summary>
    public LayerMask cadeira;
    public LayerMask tablet;
    public LayerMask computador;
    public LayerMask photo;
    public LayerMask objetivos;
    public LayerMask caixa;
    public LayerMask porta;

    /// <summary>
    /// Set to "deposito" or "cabine" by the trigger tags and to "fora" on any trigger exit. The
    /// carried box can only be dropped in the first two.
    /// </summary>
    public string onde;

    /// <summary>
    /// Capped at five entries by Update. Items added here are deactivated in the scene.
    /// </summary>
    public List<GameObject> boxInventory;
    public GameObject prefabBotaoMenuCaixa;
    public GameObject menuCaixa;

    /// <summary>
    /// Replaced in Start by the soundController found on this object or a parent, so any Inspector
    /// value is overwritten.
    /// </summary>
    public soundController sController;
    // Start is called before the first frame update
    void Start()
    {
        characterController = GetComponent<CharacterController>();
        // Must run before any MoveTabletToTable call, otherwise the tablet would return to the
        // zero vector.
        tabletPos = tabletObject.transform.position;
        sController = GetComponentInParent<soundController>();
    }
    // Update is called once per frame
    void Update()
    {
        // The ray goes through the viewport centre, where the crosshair sits. Every interaction
        // raycast below reuses it.
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        // Disabled every frame and re-enabled only in the tablet-holding branch, so the camera
        // menu shows only while the tablet is held.
        cameraMenu.enabled = false;
        RaycastHit fpsHit;
        RaycastHit computerHit;
        RaycastHit photoHit;
        RaycastHit boxHit;
        RaycastHit doorHit;


        if (faseEnd)
        {
            // The door is reachable within 2 units. E finalises the level and returns to the main
            // menu.
            if (Physics.Raycast(ray, out doorHit, 2.0f, porta))
            {
                gameController.GetComponent<uiController>().AtivarDicas("porta");
                if (Input.GetKeyDown(KeyCode.E))
                {
                    gameController.GetComponent<uiController>().DesativarDicas("");
                    levelGuess.FinalizarFase();
                    SceneManager.LoadScene("Menu Principal");
                }
            }
            else
            {
                gameController.GetComponent<uiController>().DesativarDicas("porta");
            }
        }

        //Mouse movement
        if (!isHoldingTablet && !computerView && !isSeeingBoxInventory
            && !gameController.GetComponent<LevelController>().isPaused)
        {
            // The cursor is locked and mouse look applies only when no overlay view is open and
            // the game is not paused.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            // Pitch goes on the camera and yaw on the body. For example, lookSpeed 2 and Mouse Y
            // of 3 subtract 6 degrees, and the result stays clamped to ±45.
            rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
            transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
            gameController.GetComponent<uiController>().CrossHair(true);
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            gameController.GetComponent<uiController>().CrossHair(false);
        }

        //Atributos do andar na cadeira e segurar as caixas
        if (!isSitting)
        {
            // Re-enabled here because the seated branch disables the controller so it can write
            // transform.position directly.
            GetComponent<CharacterController>().enabled = true;

            if (Physics.Raycast(ray, out fpsHit, 2.0f, cadeira) && !faseEnd)
            {
                gameController.GetComponent<uiController>().AtivarDicas("cadeira");
                if (Input.GetKeyDown(KeyCode.E))
                {
                    // Takes effect next frame, when the seated branch runs and pins the player to
                    // the chair.
                    isSitting = true;
                    gameController.GetComponent<uiController>().AtivarDicas("sair cadeira");
                    gameController.GetComponent<uiController>().DesativarDicas("cadeira");
                }
            }
            else
            {
                gameController.GetComponent<uiController>().DesativarDicas("cadeira");
            }

            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 right = transform.TransformDirection(Vector3.right);

            bool isRunning = Input.GetKey(KeyCode.LeftShift);
            // Speeds are in units per second. For example, a full Vertical axis of 1 gives 7.5
            // walking, or 11.5 with LeftShift held.
            float curSpeedX = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Vertical") : 0;
            float curSpeedY = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Horizontal") : 0;
            // The vertical speed is saved and restored so gravity builds up across frames, while
            // horizontal movement is rebuilt from input every frame.
            float movementDirectionY = moveDirection.y;
            moveDirection = (forward * curSpeedX) + (right * curSpeedY);

            moveDirection.y = movementDirectionY;
            if (!characterController.isGrounded)
            {
                // At 20 gravity and a 0.02 s frame, falling speed grows by 0.4 each airborne
                // frame.
                moveDirection.y -= gravity * Time.deltaTime;
            }
            // Scaling by deltaTime turns per-second speeds into this frame's displacement.
            characterController.Move(moveDirection * Time.deltaTime);




            if (caixaObject.GetComponent<boxBehaviour>().carrying)
            {
               
                // F drops the box only inside the deposit or cabin trigger; elsewhere the key does
                // nothing.
                if (Input.GetKeyDown(KeyCode.F))
                {
                    if (onde == "deposito" || onde == "cabine")
                    {
                        caixaObject.GetComponent<boxBehaviour>().SoltarCaixa();
                        gameController.GetComponent<uiController>().DesativarDicas("caixa2");
                    }
                }

                // The drop hint "caixa2" is shown only where dropping is allowed.
                if (onde == "deposito" || onde == "cabine")
                {
                    gameController.GetComponent<uiController>().AtivarDicas("caixa2");
                }
                else
                {
                    gameController.GetComponent<uiController>().DesativarDicas("caixa2");
                }
            }
            else
            {
                if (!caixaObject.GetComponent<boxBehaviour>().carrying)
                {
                    gameController.GetComponent<uiController>().DesativarDicas("caixa2");
                }
                // Items must be on the objetivos layer, within 1 unit and tagged "Item".
                if (Physics.Raycast(ray, out boxHit, 1.0f, objetivos) && !faseEnd)
                {
                    if (boxHit.collider.gameObject.tag == "Item")
                    {
                        gameController.GetComponent<uiController>().AtivarDicas("objetos");
                        if (Input.GetMouseButtonDown(0))
                        {
                            gameController.GetComponent<uiController>().DesativarDicas("objetos");
                            // The sound plays before the capacity check, so it also plays when
                            // five items are already stored and nothing is taken.
                            sController.TocarAudio("pegar objeto");
                            if (boxInventory.Count < 5)
                            {

                                boxInventory.Add(boxHit.collider.gameObject);
                                // Each stored item gets a button under menuCaixa. Clicking it
                                // calls RetirarItem on the menuInventarioCaixa two parents above
                                // menuCaixa and passes that button.
                                GameObject itemMenu = Instantiate(prefabBotaoMenuCaixa, menuCaixa.transform);
                                var btnComponent = itemMenu.GetComponent<Button>();
                                itemFotografia item = boxHit.collider.gameObject.GetComponent<itemFotografia>();
                                btnComponent.onClick.AddListener(() => menuCaixa.transform.parent.parent
                                    .gameObject.GetComponent<menuInventarioCaixa>().RetirarItem(itemMenu));
                                // Set the item name:
                                itemMenu.transform.GetChild(0).GetComponent<TMP_Text>().text = item.nome;
                                // Child indices 0 and 2 must match the button prefab's layout,
                                // holding the name text and the thumbnail image.
                                itemMenu.transform.GetChild(2).GetComponent<Image>().sprite = item.miniatura;
                                // The item is hidden rather than destroyed, and its reference
                                // stays in boxInventory.
                                boxHit.collider.gameObject.SetActive(false);
                            }
                        }

                    }
                    else
                    {
                        gameController.GetComponent<uiController>().DesativarDicas("objetos");
                    }

                }

                Debug.DrawRay(ray.origin, ray.direction * 10.0f, Color.red);

                // The box is found within 2 units on the caixa layer. A click is checked before F,
                // so pressing both in one frame opens the inventory.
                if (Physics.Raycast(ray, out boxHit, 2.0f, caixa) && !faseEnd)
                {
                    if (boxHit.collider.gameObject.tag == "Caixa" && !isSeeingBoxInventory)
                    {
                        gameController.GetComponent<uiController>().AtivarDicas("caixa1");
                        if (Input.GetMouseButtonDown(0)
                            && boxHit.collider.gameObject.tag == "Caixa"
                            && !gameController.GetComponent<LevelController>().isPaused)
                        {
                            sController.TocarAudio("abrir caixa");
                            gameController.GetComponent<uiController>().DesativarDicas("caixa1");
                            inventarioCaixa.SetActive(true);
                            menuCaixaCamera.enabled = true;
                            // The menu camera copies the player camera's pose so the view does not
                            // jump when the cameras swap.
                            menuCaixaCamera.transform.position = playerCamera.transform.position;
                            menuCaixaCamera.transform.rotation = playerCamera.transform.rotation;
                            playerCamera.enabled = false;
                            // Setting isSeeingBoxInventory frees the cursor and hides the
                            // crosshair from the next frame on.
                            canMove = false;
                            isSeeingBoxInventory = true;
                        }
                        else if (Input.GetKeyDown(KeyCode.F))
                        {
                            sController.TocarAudio("pegar caixa");
                            caixaObject.GetComponent<boxBehaviour>().PegarCaixa();
                            gameController.GetComponent<uiController>().DesativarDicas("caixa1");
                        }
                    }
                }
                else
                {
                    gameController.GetComponent<uiController>().DesativarDicas("caixa1");
                }
            }




        }//fim do atributo cadeira



        //Atributos do estar na cadeira
        else if (isSitting)
        {
            gameController.GetComponent<uiController>().AtivarDicas("sair cadeira");
            // The controller is disabled so the direct position write is not overridden. The
            // player is pinned 0.5 below the chair every frame.
            GetComponent<CharacterController>().enabled = false;
            transform.position = new Vector3(cadeiraObject.transform.position.x,
                cadeiraObject.transform.position.y - 0.5f, cadeiraObject.transform.position.z);
            //Atributos de andar no drone
            if (!isHoldingTablet)
            {
                // E leaves the chair unless the computer view is open, moving the player 2 units
                // along world Z.
                if (Input.GetKeyDown(KeyCode.E) && !computerView)
                {
                    isSitting = false;
                    transform.position = new Vector3(transform.position.x, transform.position.y,
                        transform.position.z + 2);
                    gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                }

                // The tablet is reached within 2 units. F switches to the drone camera, shows
                // gameMenu and moves the tablet in front of the camera.
                if (Physics.Raycast(ray, out fpsHit, 2.0f, tablet) && !faseEnd)
                {
                    gameController.GetComponent<uiController>().AtivarDicas("drone");
                    gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        gameController.GetComponent<uiController>().DesativarDicas("drone");
                        gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    }
                    if (Input.GetKeyDown(KeyCode.F))
                    {
                        gameController.GetComponent<uiController>().DesativarDicas("drone");
                        gameController.GetComponent<uiController>().AtivarDicas("sair");
                        isHoldingTablet = true;
                        gameMenu.SetActive(true);
                        gameController.GetComponent<uiController>().MudarCamera(playerCamera, droneCamera);
                        referenceCamera = botoesUI.cameraLousa;
                        referenceCamera.enabled = false;
                        MoveTabletToFace();
                    }

                }
                else
                {
                    gameController.GetComponent<uiController>().DesativarDicas("drone");
                }

            }//fim do atributo de andar no drone
            //Atributos de segurar o drone
            else if (isHoldingTablet)
            {

                cameraMenu.enabled = true;

                //voltar a sentar
                if (Input.GetKeyDown(KeyCode.F))
                {
                    isHoldingTablet = false;
                    gameController.GetComponent<uiController>().DesativarDicas("sair");
                    gameMenu.SetActive(false);
                    textoSemRef.SetActive(false);
                    gameController.GetComponent<uiController>().MudarCamera(droneCamera, playerCamera);
                    referenceCamera = botoesUI.cameraLousa;
                    referenceCamera.enabled = false;

                    MoveTabletToTable();
                }

                //Auxílio na referencia do drone para o objetivo
                int itemMaisProximo = -1;
                int pontosPorDistancia = 0;
                // Both out values are ignored here; only the returned quality level picks the
                // border.
                switch (levelGuess.ValidaPosicaoDrone(out itemMaisProximo, out pontosPorDistancia))
                {
                    case 1:
                        bordaDrone.GetComponent<Image>().sprite = spriteBordaBoa;
                        break;
                    case 2:
                        bordaDrone.GetComponent<Image>().sprite = spriteBordaMuitoBoa;
                        break;
                    case 3:
                        bordaDrone.GetComponent<Image>().sprite = spriteBordaMuitoBoa;
                        break;
                    default:
                        bordaDrone.GetComponent<Image>().sprite = spriteBordaVazia;
                        break;
                }

            }//fim do atributo de segurar o drone

            // F opens the computer view only when the ray hits the computer. Once the view is
            // open, F closes it wherever the player looks.
            if (!computerView)
            {
                if (Physics.Raycast(ray, out computerHit, 2.0f, computador) && !faseEnd)
                {
                    gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    gameController.GetComponent<uiController>().AtivarDicas("PC");
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        gameController.GetComponent<uiController>().DesativarDicas("PC");
                        gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    }
                    if (Input.GetKeyDown(KeyCode.F))
                    {
                        AtivarCameraPc();
                        gameController.GetComponent<uiController>().DesativarDicas("PC");
                        gameController.GetComponent<uiController>().AtivarDicas("sair");
                    }

                }
                else
                {
                    gameController.GetComponent<uiController>().DesativarDicas("PC");
                }


            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                DesativarCameraPc();
                gameController.GetComponent<uiController>().DesativarDicas("sair");
                gameController.GetComponent<uiController>().AtivarDicas("PC");
            }


            // Only photos not yet on the board are offered. F pins the photo and marks it so it is
            // not offered again.
            if (Physics.Raycast(ray, out photoHit, 2.0f, photo) && !faseEnd)
            {
                if (!photoHit.collider.gameObject.GetComponent<photoObject>().blackborded)
                {
                    gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    gameController.GetComponent<uiController>().AtivarDicas("foto");
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        gameController.GetComponent<uiController>().DesativarDicas("foto");
                        gameController.GetComponent<uiController>().DesativarDicas("sair cadeira");
                    }

                    if (Input.GetKeyDown(KeyCode.F))
                    {
                        sController.TocarAudio("pegar foto");
                        PutPhotoInBlackBoard(photoHit);

                        gameController.GetComponent<uiController>().DesativarDicas("foto");
                        gameController.GetComponent<uiController>().AtivarDicas("sair cadeira");
                        photoHit.collider.gameObject.GetComponent<photoObject>().blackborded = true;

                    }
                }

            }
            else
            {
                gameController.GetComponent<uiController>().DesativarDicas("foto");
            }


        }//fim do atributo  de estar na cadeira
    }//end update function


    //Ativar o pc e colocar a camera no pc
    public void AtivarCameraPc()
    {
        computerCamera.enabled = true;
        playerCamera.enabled = false;
        computerView = true;
    }


    //Desativar o pc e sair da camera do pc
    public void DesativarCameraPc()
    {
        computerCamera.enabled = false;
        playerCamera.enabled = true;
        computerView = false;
    }


    //Pegar foto e colocar no quadro
    public void PutPhotoInBlackBoard(RaycastHit photoHit)
    {

        // Reparents to the board only when the photo still has a Rigidbody, which is removed
        // first. It then tries up to 10 random board positions until no other photo overlaps, and
        // registers the photo in botoesUI.fotos.
        Transform photoObject = photoHit.collider.gameObject.transform;
        //colocar a photo na board como pai da board
        if (photoObject.GetComponent<Rigidbody>() != null)
        {
            Destroy(photoObject.GetComponent<Rigidbody>());
            photoObject.parent = blackBoardObject.transform;
        }

        //Definir posição inicial
        photoObject.rotation = Quaternion.Euler(0f, 90f, 0f);
        Collider cPhoto = photoObject.GetComponent<Collider>();




        // OverlapBox takes half extents, so the test box is 0.46 tall, 0.4 wide along Z and flat
        // in X.
        Vector3 photoScale = new Vector3(0f, 0.23f, 0.2f);

        Vector3 position;

        bool somethingInPosition;
        int c = 0;
        do
        {
            c++;
            //Pegar posicao e definir
            position = RandomPositionOnBlackBoard();
            photoObject.position = position;

            //Verificar posição
            cPhoto = photoObject.GetComponent<Collider>();
            // The photo's own collider is disabled during the test so it does not count as an
            // overlap with itself.
            cPhoto.enabled = false;

            somethingInPosition = Physics.OverlapBox(position, photoScale, Quaternion.identity, photo).Length != 0;

            cPhoto.enabled = true;

            if (c >= 10)
            {
                Debug.Log("Estourou por quantidade de tentativas");
            }
        } while (somethingInPosition && c < 10);

        // After 10 failed tries the photo stays at the last random position, even if that position
        // overlaps another photo.
        photoObject.position = position;

        //Adiciona na lista de imagens colocadas no quadro
        botoesUI.fotos.Add(photoObject.gameObject);
    }//fim do PutPhotoInBlackBoard


    //Pegar uma posição aleatória no quadro
    public Vector3 RandomPositionOnBlackBoard()
    {
        //Criar posição random na placa
        float z = 0.01f;
        // The vector is built as (z, y, x). The 0.01 offset goes on world X, y is within ±0.48 and
        // the horizontal spread within ±1.1 on world Z, all added to the board's position without
        // its rotation.
        float y = UnityEngine.Random.Range(-0.48f, 0.48f);
        float x = UnityEngine.Random.Range(-1.1f, 1.1f);
        return new Vector3(z, y, x) + blackBoardObject.transform.position;
    }


    //Coloca o tablet na cara 
    public void MoveTabletToFace()
    {
        // Places the tablet 0.5 units along negative world Z from the camera, pitched 90 degrees.
        tabletObject.transform.position = new Vector3(playerCamera.transform.position.x,
            playerCamera.transform.position.y,
            playerCamera.transform.position.z - 0.5f);

        tabletObject.transform.rotation = Quaternion.Euler(90, 0, 0);
    }


    //Move o tablet para cima da mesa
    public void MoveTabletToTable()
    {
        // Restores the position captured in Start, with no rotation.
        tabletObject.transform.position = tabletPos;
        tabletObject.transform.rotation = Quaternion.identity;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // The area is also copied to boxBehaviour so the box knows where it would be dropped.
        if (other.gameObject.tag == "TapDeposito")
        {
            onde = "deposito";
            caixaObject.GetComponent<boxBehaviour>().onde = this.onde;
        }
        else if (other.gameObject.tag == "TapCabine")
        {
            onde = "cabine";
            caixaObject.GetComponent<boxBehaviour>().onde = this.onde;
        }

    }
    private void OnTriggerExit(Collider other)
    {
        // Any trigger exit, including unrelated triggers, resets the area to "fora".
        onde = "fora";
    }
}//end Class

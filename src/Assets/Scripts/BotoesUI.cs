using System.Collections.Generic;
using UnityEngine;

public class BotoesUI : MonoBehaviour
{
    //GameObjects, Cameras, Transforms, e outros, que serão atribuidos no editor
    public GameObject menuCameraConfig, botaoCameraConfig;
    public Camera cameraDrone, cameraLousa, cameraPadrao;

    public List<GameObject> fotos = new List<GameObject>();

    public bool menuIsActive;
    public float tempoFimAnimacao = 3f, tempoAtivarBotao;

    /// <summary>
    /// -1 means no reference has been shown yet; the first VerReferencia call with photos turns it
    /// into 0.
    /// </summary>
    private int referenciaAtual = -1;

    public uiController uicontroller;

    //Será chamado quando o botão de ativar o menu na câmera for pressionado
    //Ele apenas ativará e desativará o menu na câmera.
    //E também atualiza o valor da variavel menuIsActive
    public void ToggleMenuCameraConfig()
    {
        // Flips menuIsActive and then applies it to the menu object, so the flag and the object's
        // active state stay in step.
        if (menuIsActive == true) 
        {
            menuIsActive = false;
        }
        else if (menuIsActive == false) 
        {
            menuIsActive = true;
        }

        menuCameraConfig.SetActive(menuIsActive);
    }

    //Essa função é para mudar a camera do drone
    //Se for diferente da camera do drone, ela muda para a camera do drone
    //Além de ativar ou desativar o menu na camera (depende se ele está com o OverlayOp ativado)
    //Se voltar para a camera do drone denovo, as imagens não são desenhadas na tela
    public void VerDrone()
    {

        if (cameraDrone.enabled != true) 
        {
            cameraDrone.enabled = true;
            cameraLousa.enabled = false;

            // The first child of cameraPadrao is shown only when there are no photos, so it is
            // hidden when leaving that view.
            if(cameraLousa== cameraPadrao)
				cameraLousa.transform.GetChild(0).gameObject.SetActive(false);
            
            if (menuIsActive)
            {
                menuCameraConfig.SetActive(true);
            }
            else if(menuIsActive==false)
            {
                menuCameraConfig.SetActive(false);
            }

            uicontroller.BotoesDrone(true);
            uicontroller.BotoesRef(false);
        }
        

    }

    //Essa função é para mudar a camera referencia
    //Se for diferente da camera referencia, ela muda para referencia atual caso tenha apenas 1 referencia na sala
    //Se tiver mais de 1 ou todas desativará os botões de troca de referencia
    //Além de ativar ou desativar o menu na camera (depende do circunstanciamento)
    //Ela o desenho das fotos na tela.
    public void VerReferencia()
    {

        // With no photos the default camera takes the board role, and its first child is shown in
        // place of a photo.
        if (fotos.Count == 0)
        {
            cameraLousa = cameraPadrao;
            cameraLousa.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {

            if (referenciaAtual == -1)
            {
                referenciaAtual = 0;

                if(cameraLousa== cameraPadrao)
				    cameraLousa.transform.GetChild(0).gameObject.SetActive(false);

            }

            if (fotos.Count >= 2)
                uicontroller.BotoesRef(true);

            // Each photo is expected to hold its camera at child index 1; GetChild throws if it
            // has fewer children.
            Debug.Log(fotos[referenciaAtual].transform.GetChild(1).gameObject.name);

            cameraLousa = fotos[referenciaAtual].transform.GetChild(1).gameObject.GetComponent<Camera>();
            cameraLousa.gameObject.SetActive(true);

        }

            // The view only switches while the drone camera is on; otherwise only cameraLousa and
            // its object change here.
            if (cameraDrone.enabled != false)
            {
                cameraDrone.enabled = false;
                cameraLousa.enabled = true;
                uicontroller.BotoesDrone(false);

                if(menuIsActive)
                {
                    menuCameraConfig.SetActive(false);
                }
            }
    }

    //Função que chama uma referencia posterior à referencia atual
    public void ProximaReferencia()
    {
        int novaRef;
        // Wraps past the last index to 0, e.g. with 3 photos index 2 becomes 0.
        if (referenciaAtual < fotos.Count - 1)
        {
            novaRef = referenciaAtual + 1;
        }
        else
            novaRef = 0;

        AtualizarReferencia(novaRef);

    }

    //Função que chama a referencia atual menos 1(ou seja, a anterior à ela)
    public void ReferenciaAnterior()
    {
        int novaRef;
        if (referenciaAtual > 0)
        {
            novaRef = referenciaAtual - 1;
        }
        else
            novaRef = fotos.Count - 1;
 
        AtualizarReferencia(novaRef);



    }

    //Função que atualiza a referencia
    //Verifica se a camera atual esta ativada, se ela estiver, ela será desativada
    //Em seguida, a referencia atual será atualizada pela referencia nova passada como parametro
    //E então irá ativar a camera da referencia nova
    public void AtualizarReferencia(int novaReferencia)
    {

        // Only swaps while the board camera is enabled; otherwise referenciaAtual stays as it was.
        if (cameraLousa.enabled == true)
        {
            // The old camera object is turned off before the new one is turned on, so only one
            // reference camera object stays active.
            cameraLousa.gameObject.SetActive(false);

            referenciaAtual = novaReferencia;
            
            cameraLousa = fotos[novaReferencia].transform.GetChild(1).gameObject.GetComponent<Camera>();
            cameraLousa.gameObject.SetActive(true);
        }

    }

    //Função que executa animação antes do jogo começar e desativa o menucamera até a animação for finalizada.
    public void AtivarMenuCameraConfig() 
    {
        botaoCameraConfig.SetActive(false);
        menuCameraConfig.GetComponent<Animator>().SetBool("Ativando",true);
    }

    //Função que desativa a animação, ativando o botão de câmera menu e desativando a flag ativando.
    public void DesativarMenuCameraConfig()
    {
        menuCameraConfig.GetComponent<Animator>().SetBool("Ativando", false);
        // Only the flag is set here; the menu object's active state is not changed.
        menuIsActive = true;
        tempoAtivarBotao = 0f;
    }

    //Unity legacy, metodo nao utilizado
    void Update()
    {
        
    }
}

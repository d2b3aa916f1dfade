using UnityEngine;
using UnityEngine.UI;

public class CameraMenuController : MonoBehaviour
{

    public Image menuRef;
    public Image menuFiltros;

    private int estado = 0;

    //Verifica se o menu de filtros ou referencia, são ativados ou não
    private void Update()
    {

        // State 1 shows the filters image and state 2 the reference image. 0 and any other value
        // hide both. This runs every frame, so other changes to these images are overwritten.
        switch (estado) 
        {
            case 0:
                menuRef.enabled = false;
                menuFiltros.enabled = false;
                break;

            case 1:
                menuRef.enabled = false;
                menuFiltros.enabled = true;
                break;

            case 2:
                menuRef.enabled = true;
                menuFiltros.enabled = false;
                break;

            default:
                menuRef.enabled = false;
                menuFiltros.enabled = false;
                break;
        }
    }

    //utilizado no BotoesUI, atualiza o estado
    public void MudarEstado(int estado)
    {
        this.estado = estado;
    }
}

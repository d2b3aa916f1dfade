/*
 * Handles the box inventory menu. Closing it gives movement and the camera back to the player.
 * Picking an item button acts on the matching stored item, depending on where the box is. At the
 * cabine, the chosen item is cloned onto the table position and its button is disabled. Any item
 * shown before it is destroyed and its button re-enabled, so one item is on display at a time. At
 * the deposito, the stored item is reactivated, taken out of the box list, and its button
 * destroyed. Items are matched by comparing itemFotografia.nome with the label in the button's
 * first child.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class menuInventarioCaixa : MonoBehaviour
{
	public FPSController fpsController;
	public Camera menuCaixaCamera;
	public GameObject objExibido;
	public Transform mesaPosition;
	public void DesativarInventarioCaixa()
	{
		fpsController.canMove = true;
		fpsController.isSeeingBoxInventory = false;
		fpsController.inventarioCaixa.SetActive(false); 
		menuCaixaCamera.enabled = false;

		fpsController.playerCamera.enabled = true;
		gameObject.SetActive(false);
	}

	public void RetirarItem(GameObject obj)
	{
		if(fpsController.caixaObject.GetComponent<boxBehaviour>().onde == "cabine")
		{
            // Skips the swap when the clicked item is already on display, since the shown clone's
            // nome then equals the button label.
            if (objExibido == null || objExibido.GetComponent<itemFotografia>().nome != obj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text)
            {
				GameObject objetoParaSpawnar = null;
				GameObject objetoPraDesativar = null;
                foreach (GameObject item in fpsController.boxInventory)
                {
                    if (item.GetComponent<itemFotografia>().nome == obj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text)
                    {
						objetoParaSpawnar = item;
						objetoPraDesativar = obj;
						break;
                    }
                }

				objetoPraDesativar.GetComponent<Button>().interactable = false;

				if(objExibido != null)
				{
					GameObject objPraApagar = null;
					GameObject botaoPraAtivar = null;
                    foreach (Transform botaoMenu in fpsController.menuCaixa.transform)
                    {
						// The displayed clone's tag was set to the item name when it was spawned,
						// so comparing it with the labels finds the button that spawned it.
						if(botaoMenu.GetChild(0).GetComponent<TextMeshProUGUI>().text == objExibido.tag)
						{
							objPraApagar = objExibido;
							botaoPraAtivar = botaoMenu.gameObject;
							break;
						}
					}
					botaoPraAtivar.GetComponent<Button>().interactable = true;
					Destroy(objPraApagar);
				}

                // spawn it in the right position preverd
                objExibido = Instantiate(objetoParaSpawnar);
                objExibido.transform.position = mesaPosition.position;
                objExibido.transform.rotation = mesaPosition.rotation;
                objExibido.transform.localScale = objetoParaSpawnar.transform.localScale;
                objExibido.tag = objetoParaSpawnar.GetComponent<itemFotografia>().nome;
                objExibido.SetActive(true);
				objExibido.transform.SetParent(mesaPosition);
                fpsController.boxInventory.Remove(objExibido);
            }
        }
		else if(fpsController.caixaObject.GetComponent<boxBehaviour>().onde == "deposito")
		{
			GameObject objetoRetirado = null;
			foreach (GameObject item in fpsController.boxInventory)
			{
				if(item.GetComponent<itemFotografia>().nome == obj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text)
				{
					objetoRetirado = item;
					break;
				}
			}
			objetoRetirado.SetActive(true);
            fpsController.boxInventory.Remove(objetoRetirado);
            Destroy(obj);
        }
	}
}

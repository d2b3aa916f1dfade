/*
 * Holds a pickup item's name and thumbnail for inventory buttons.
 */
using UnityEngine;

public class itemFotografia : MonoBehaviour
{
    public Sprite miniatura;
    public string nome;
}

/*
 * Serializable save that MainMenuController reads from a slot's JSON with JsonUtility, holding the
 * phase, object and email lists.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveSlot
{
    public List<Fases> fases;
    public List<Objetos> objetos;
    public List<Mensagem> emails;

    // Construtor do próprio save
    public SaveSlot(List<Fases> fases, List<Objetos> objetos, List<Mensagem> emails)
    {
        this.fases = fases;
        this.objetos = objetos;
        this.emails = emails;
    }

    /// <summary>
    /// The copy shares the same three list references as the source, so changes to either one's
    /// lists show in both.
    /// </summary>
    public SaveSlot(SaveSlot saveSlot)
    {
        this.fases = saveSlot.fases;
        this.objetos = saveSlot.objetos;
        this.emails = saveSlot.emails;
    }
}

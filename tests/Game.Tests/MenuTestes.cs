/*
 * Exercises the main menu controller against a save slot file and the PersistentVars singleton
 * that outlives scene loads. Tests open the Menu Principal scene and call the controller's public
 * actions directly. They compare the slot file on disk with the newSave.json template, the lists
 * PersistentVars exposes and the phase buttons built under seletorDeFases.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTestes : Base
{
    MainMenuController AbrirMenu()
    {
        Abrir("Menu Principal");
        return Jogar.Achar<MainMenuController>();
    }

    [Fact]
    public void PaineisAbremEFecham()
    {
        // Each case pairs an open and close action with its panel. Opening must hide the main
        // panel and closing must bring it back.
        var menu = AbrirMenu();
        (System.Action abrir, System.Action fechar, GameObject painel)[] casos =
        {
            (menu.AbrirSelecaoDeFases, menu.FecharSelecaoDeFases, menu.menuSelecaoFase),
            (menu.AbrirConfiguracoes, menu.FecharConfiguracoes, menu.menuConfiguracoes),
            (menu.AbrirComoJogar, menu.FecharComoJogar, menu.menuComoJogar),
            (menu.AbrirCreditos, menu.FecharCreditos, menu.menuCreditos),
        };
        foreach (var (abrir, fechar, painel) in casos)
        {
            abrir();
            Assert.True(painel.activeSelf);
            Assert.False(menu.menuPrincipal.activeSelf);
            fechar();
            Assert.False(painel.activeSelf);
            Assert.True(menu.menuPrincipal.activeSelf);
        }
    }

    [Fact]
    public void SlotCriadoDoNewSaveEBotoesDasFases()
    {
        var menu = AbrirMenu();
        menu.AbrirSelecaoDeFases();
        Motor.Quadro();
        // A fresh slot is written as an exact copy of the newSave.json template.
        Assert.Equal(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "newSave.json")), File.ReadAllText(Slot));
        Assert.Equal(2, PersistentVars.instance.GetFases().Count);
        Assert.Equal(3, PersistentVars.instance.GetObjetos().Count);
        Assert.Empty(PersistentVars.instance.GetEmails());
        Assert.Equal(2, menu.seletorDeFases.transform.childCount);
        Transform f1 = menu.seletorDeFases.transform.GetChild(0), f2 = menu.seletorDeFases.transform.GetChild(1);
        Assert.Equal("Fase 1", f1.GetChild(0).GetComponent<TMP_Text>().text);
        Assert.Equal("Pontuação: 0", f1.GetChild(1).GetComponent<TMP_Text>().text);
        // Children 2 to 4 of a phase button are its three star images, and none may use the active
        // star sprite for a new save.
        Assert.DoesNotContain(Enumerable.Range(2, 3), i => f1.GetChild(i).GetComponent<Image>().sprite == menu.estrelaAtiva);
        Assert.False(f1.GetChild(5).gameObject.activeSelf);
        Assert.False(f1.GetChild(6).gameObject.activeSelf);
        Assert.True(f1.GetComponent<Button>().interactable);
        // Phase 2 shows its child 6 marker and is not clickable, while phase 1 is open.
        Assert.True(f2.GetChild(6).gameObject.activeSelf);
        Assert.False(f2.GetComponent<Button>().interactable);
    }

    [Fact]
    public void SaveExistenteELidoSemSerSobrescrito()
    {
        var menu = AbrirMenu();
        menu.AlterarSave(1);
        var save = JsonUtility.FromJson<SaveSlot>(File.ReadAllText(Slot));
        save.fases[0].Pontos = 8000;
        save.fases[0].Estrelas = 2;
        save.fases[0].Concluida = true;
        // The slot is edited on disk to 8000 points, 2 stars and completed, then the same slot is
        // selected again. It must be read back, not reset.
        File.WriteAllText(Slot, JsonUtility.ToJson(save));
        menu.AlterarSave(1);
        Motor.Quadro();
        Assert.Contains("8000", File.ReadAllText(Slot));
        Assert.Equal(2, menu.seletorDeFases.transform.childCount);
        Transform f1 = menu.seletorDeFases.transform.GetChild(0);
        Assert.Equal("Pontuação: 8000", f1.GetChild(1).GetComponent<TMP_Text>().text);
        // Two stars light only the first two star images.
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(2, 3).Select(i => f1.GetChild(i).GetComponent<Image>().sprite == menu.estrelaAtiva));
        Assert.True(f1.GetChild(5).gameObject.activeSelf);
    }

    [Fact]
    public void DeletarSaveRecomecaDoNewSave()
    {
        var menu = AbrirMenu();
        menu.AlterarSave(1);
        // The replace only changes the file if the slot still holds the template's zero score.
        File.WriteAllText(Slot, File.ReadAllText(Slot).Replace("\"Pontos\":0", "\"Pontos\":500"));
        menu.DeletarSave();
        Assert.Equal(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "newSave.json")), File.ReadAllText(Slot));
        Assert.Equal(0, PersistentVars.instance.GetFases()[0].Pontos);
    }

    [Fact]
    public void IniciarFaseJuntaEmailsSemRepetirEAbreCenaJogo()
    {
        var menu = AbrirMenu();
        menu.AlterarSave(1);
        menu.IniciarJogo(1);
        menu.IniciarJogo(2);
        var emails = PersistentVars.instance.GetEmails();
        // The expected order puts the later-started phase's emails first and, within a phase, e2
        // before e1. IniciarJogo also records the last phase started.
        Assert.Equal(new[] { "f2e2", "f2e1", "f1e2", "f1e1" }, emails.Select(e => e.id));
        Assert.Equal(2, PersistentVars.instance.GetFase());
        Motor.Quadro();
        Assert.Equal("CenaJogo", Motor.CenaAtual);
    }

    [Fact]
    public void SairFechaOJogo()
    {
        AbrirMenu().Sair();
        Assert.True(Motor.SaidaPedida);
    }

    [Fact]
    public void UmSoPersistentVarsEntreCenas()
    {
        AbrirMenu();
        PersistentVars pv = PersistentVars.instance;
        pv.SetFase(2);
        // Reloading the menu scene must keep the existing instance with its phase value and leave
        // a single PersistentVars in the scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu Principal");
        Motor.Quadros(2);
        Assert.Same(pv, PersistentVars.instance);
        Assert.Equal(2, PersistentVars.instance.GetFase());
        Assert.Single(Object.FindObjectsOfType<PersistentVars>());
    }
}

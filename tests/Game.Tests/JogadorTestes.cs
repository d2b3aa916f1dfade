/*
 * Drives the first-person player through the game scene with simulated input and checks the
 * resulting controller state, UI hints, sounds, box inventory, tablet and pause menu. Each test
 * starts from EntrarNaFase. It then alternates Motor's raw keys, axes and frames, or Jogar's
 * higher-level actions, with assertions on components reached through gameController and
 * sController.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JogadorTestes : Base
{
    /// <summary>
    /// Hint objects such as the crosshair and the chair and PC prompts live on the uiController
    /// attached to the game controller object, not on the player.
    /// </summary>
    static uiController Dicas(FPSController fps) => fps.gameController.GetComponent<uiController>();
    /// <summary>
    /// Positions are compared as formatted strings, so differences below the printed precision of
    /// Vector3.ToString do not fail a test.
    /// </summary>
    static string Pos(Vector3 v) => v.ToString();

    [Fact]
    public void AndaCorreCaiEOlhaComLimite()
    {
        var fps = EntrarNaFase();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Dicas(fps).crossHair.activeSelf);
        foreach (var (correndo, velocidade) in new[] { (false, fps.walkingSpeed), (true, fps.runningSpeed) })
        {
            Motor.Segurar(KeyCode.LeftShift, correndo);
            float z = fps.transform.position.z;
            Motor.Eixo("Vertical", 1);
            Motor.Quadros(10);
            // The expectation assumes ten frames add up to 0.2 s of game time. For example, a
            // speed of 5 must move the player exactly 1 unit along z.
            Assert.Equal(z + velocidade * 0.2f, fps.transform.position.z, 3);
        }
        Assert.Contains(fps.sController.somPlayer.clip, fps.sController.passos);
        Assert.True(fps.sController.somPlayer.isPlaying);
        Motor.Eixo("Vertical", 0);
        // Lifting the player 3 units and idling 100 frames checks that gravity brings them back to
        // rest at y = 1.
        fps.transform.position += new Vector3(0, 3, 0);
        Motor.Quadros(100);
        Assert.Equal(1f, fps.transform.position.y, 3);
        Jogar.Mouse(30, 100);
        // A vertical mouse push of 100 overshoots the pitch clamp, so rotationX must sit at
        // exactly -lookXLimit while yaw keeps the full 30 × lookSpeed. Unity reports the negative
        // pitch wrapped into 0..360, hence 360 - lookXLimit.
        Assert.Equal(-fps.lookXLimit, fps.rotationX);
        Assert.Equal(360 - fps.lookXLimit, fps.playerCamera.transform.localRotation.eulerAngles.x, 2);
        Assert.Equal(30 * fps.lookSpeed, fps.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void SentaELevantaDaCadeira()
    {
        var fps = EntrarNaFase();
        Vector3 cadeira = fps.cadeiraObject.transform.position;
        Jogar.OlharPara(fps, cadeira + new Vector3(0, 0.6f, 0));
        Assert.True(Dicas(fps).dicasCadeira.activeSelf);
        Jogar.Tecla(KeyCode.E);
        Assert.True(fps.isSitting);
        Assert.False(Dicas(fps).dicasCadeira.activeSelf);
        // Sitting snaps the player to 0.5 below the chair origin.
        Assert.Equal(Pos(cadeira - new Vector3(0, 0.5f, 0)), Pos(fps.transform.position));
        Assert.False(fps.GetComponent<CharacterController>().enabled);
        Jogar.Tecla(KeyCode.E);
        Assert.False(fps.isSitting);
        Assert.False(Dicas(fps).dicasSairCadeira.activeSelf);
        Assert.Equal(cadeira.z + 2, fps.transform.position.z, 3);
    }

    [Fact]
    public void UsaOComputadorEVolta()
    {
        var fps = EntrarNaFase();
        Jogar.Sentar(fps);
        Jogar.OlharPara(fps, GameObject.Find("Computador").transform.position);
        Assert.True(Dicas(fps).dicasPc.activeSelf);
        // F swaps to computerCamera and frees the cursor, and the second F reverses all three
        // camera flags.
        Jogar.Tecla(KeyCode.F);
        Assert.True(fps.computerView && fps.computerCamera.enabled && !fps.playerCamera.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Jogar.Tecla(KeyCode.F);
        Assert.False(fps.computerView || fps.computerCamera.enabled || !fps.playerCamera.enabled);
    }

    [Fact]
    public void GuardaItensNaCaixaAteCinco()
    {
        var fps = EntrarNaFase();
        Transform caneca = GameObject.Find("Caneca").transform, vaso = GameObject.Find("Vaso").transform;
        // Picking hides the scene object, stores it in boxInventory, plays the pickup sound and
        // adds a menu button whose first child shows the name and third child the item's
        // thumbnail.
        Jogar.PegarItem(fps, caneca);
        Assert.Equal(new[] { caneca.gameObject }, fps.boxInventory);
        Assert.False(caneca.gameObject.activeSelf);
        Assert.Equal("pegar objeto", fps.sController.somPlayer.clip.name);
        Transform botao = fps.menuCaixa.transform.GetChild(0);
        Assert.Equal("Caneca", botao.GetChild(0).GetComponent<TMP_Text>().text);
        Assert.Equal(caneca.GetComponent<itemFotografia>().miniatura, botao.GetChild(2).GetComponent<Image>().sprite);

        // Dummies are added straight to the list, bypassing the menu, to reach five items. The
        // vase pickup must then be refused, leaving it active and the menu still at one button.
        for (int i = 0; i < 4; i++) fps.boxInventory.Add(new GameObject("cheio"));
        Jogar.PegarItem(fps, vaso);
        Assert.Equal(5, fps.boxInventory.Count);
        Assert.True(vaso.gameObject.activeSelf);
        Assert.Equal(1, fps.menuCaixa.transform.childCount);
    }

    [Fact]
    public void InventarioDevolveNoDepositoEExibeNaCabine()
    {
        var fps = EntrarNaFase();
        Transform caneca = GameObject.Find("Caneca").transform, vaso = GameObject.Find("Vaso").transform;
        Button Botao(int i) => fps.menuCaixa.transform.GetChild(i).GetComponent<Button>();
        Jogar.PegarItem(fps, caneca);
        Jogar.PegarItem(fps, vaso);
        var inventario = Jogar.AbrirCaixa(fps);
        Assert.True(fps.isSeeingBoxInventory && fps.menuCaixaCamera.enabled && fps.inventarioCaixa.activeSelf);
        Assert.False(fps.canMove || fps.playerCamera.enabled);
        // Buttons follow pickup order, so index 1 is the vase. Clicking it with the box where it
        // starts returns the vase to the scene and removes its button.
        Jogar.Clicar(Botao(1));
        Assert.True(vaso.gameObject.activeSelf);
        Assert.DoesNotContain(vaso.gameObject, fps.boxInventory);
        Assert.Equal(1, fps.menuCaixa.transform.childCount);
        inventario.DesativarInventarioCaixa();
        Assert.False(fps.inventarioCaixa.activeSelf || fps.menuCaixaCamera.enabled);
        Assert.True(fps.canMove && fps.playerCamera.enabled);

        Jogar.PegarItem(fps, vaso);
        // With the box on the cabin mat, clicking an item displays it on mesaPosition instead of
        // returning it.
        Jogar.LevarCaixa(fps, fps.caixaObject.GetComponent<boxBehaviour>().tapeteCab);
        Jogar.AbrirCaixa(fps);
        Jogar.Clicar(Botao(0));
        GameObject primeiro = inventario.objExibido;
        Assert.Equal("Caneca", primeiro.tag);
        Assert.Equal(Pos(inventario.mesaPosition.position), Pos(primeiro.transform.position));
        Assert.False(Botao(0).interactable);
        // Showing a second item destroys the first display, re-enables its button, disables the
        // new one and leaves exactly one child on the table.
        Jogar.Clicar(Botao(1));
        Assert.Equal("Vaso", inventario.objExibido.tag);
        // Uses Unity's overloaded == so a destroyed object compares equal to null, which
        // Assert.Null would not see.
        Assert.True(primeiro == null);
        Assert.True(Botao(0).interactable);
        Assert.False(Botao(1).interactable);
        Assert.Equal(1, inventario.mesaPosition.childCount);
    }

    [Fact]
    public void CarregaASoltaSoNosTapetes()
    {
        var fps = EntrarNaFase();
        var caixa = fps.caixaObject.GetComponent<boxBehaviour>();
        Vector3 escala = caixa.transform.localScale;
        Jogar.OlharCaixa(fps);
        Jogar.Tecla(KeyCode.F);
        Assert.True(caixa.carrying);
        Assert.Equal(escala.x / 2, caixa.transform.localScale.x, 4);
        Assert.Equal(Pos(caixa.carryingPos.position), Pos(caixa.transform.position));
        Jogar.AndarAte(fps, new Vector3(3, 1, 4));
        Assert.Equal("fora", fps.onde);
        Jogar.Tecla(KeyCode.F);
        Assert.True(caixa.carrying);
        foreach (var (tapete, onde) in new[] { (caixa.tapeteCab, "cabine"), (caixa.tapeteDepo, "deposito") })
        {
            // After the first iteration the box is already dropped, so it is picked up again
            // before going to the deposit mat.
            if (!caixa.carrying) { Jogar.OlharCaixa(fps); Jogar.Tecla(KeyCode.F); }
            Jogar.AndarAte(fps, tapete.position);
            Assert.Equal(onde, fps.onde);
            Assert.Equal(onde, caixa.onde);
            Jogar.Tecla(KeyCode.F);
            Assert.False(caixa.carrying);
            // A drop puts the box 0.25 above the mat, restores full scale and plays the drop
            // sound.
            Assert.Equal(Pos(tapete.position + new Vector3(0, 0.25f, 0)), Pos(caixa.transform.position));
            Assert.Equal(escala.x, caixa.transform.localScale.x, 4);
            Assert.Equal("soltar caixa", fps.sController.somPlayer.clip.name);
        }
    }

    [Fact]
    public void PregaAFotoNaLousaUmaVez()
    {
        var fps = EntrarNaFase();
        photoObject foto = Imprimir(Jogar.Achar<TestePc>());
        Jogar.Sentar(fps);
        Jogar.OlharPara(fps, foto.transform.position);
        Jogar.Tecla(KeyCode.F);
        Transform lousa = fps.blackBoardObject.transform;
        Assert.True(foto.blackborded);
        Assert.Same(lousa, foto.transform.parent);
        // Pinning reparents the photo to the board, 0.01 off its x position and within 1.1 of its
        // centre along z, and records it in botoesUI.fotos.
        Assert.Equal(lousa.position.x + 0.01f, foto.transform.position.x, 3);
        Assert.InRange(foto.transform.position.z, lousa.position.z - 1.1f, lousa.position.z + 1.1f);
        Assert.Equal(new[] { foto.gameObject }, fps.botoesUI.fotos);
        Assert.Equal("papel", fps.sController.somPlayer.clip.name);
        Jogar.OlharPara(fps, foto.transform.position);
        Jogar.Tecla(KeyCode.F);
        Assert.Single(fps.botoesUI.fotos);
    }

    [Fact]
    public void TabletMostraODroneEABordaDaProximidade()
    {
        var fps = EntrarNaFase();
        photoObject foto = ReferenciaEItemNaMesa(fps);
        Assert.True(fps.isHoldingTablet && fps.droneCamera.enabled && fps.gameMenu.activeSelf && fps.cameraMenu.enabled);
        Assert.False(fps.playerCamera.enabled);
        Assert.Equal(fps.playerCamera.transform.position.z - 0.5f, fps.tabletObject.transform.position.z, 3);
        Image borda = fps.bordaDrone.GetComponent<Image>();
        Transform pivo = GameObject.Find("Drone").transform;
        Vector3 alvo = foto.objectiveRot.eulerAngles;
        // Angle offsets from the objective rotation pick the border sprite: 30 degrees off shows
        // the empty border, 12 the good one, and both 3 and exact alignment the very good one.
        foreach (var (desvio, sprite) in new[] { (30f, fps.spriteBordaVazia), (12f, fps.spriteBordaBoa), (3f, fps.spriteBordaMuitoBoa), (0f, fps.spriteBordaMuitoBoa) })
        {
            Jogar.GuiarDrone(pivo, alvo + new Vector3(desvio, 0, 0));
            Motor.Quadro();
            Assert.Equal(sprite, borda.sprite);
        }
        Jogar.Tecla(KeyCode.F);
        Assert.False(fps.isHoldingTablet || fps.droneCamera.enabled || fps.gameMenu.activeSelf);
        Assert.True(fps.playerCamera.enabled);
    }

    [Fact]
    public void PausaRetomaESaiDaFase()
    {
        var fps = EntrarNaFase();
        var nivel = fps.gameController.GetComponent<LevelController>();
        Jogar.Tecla(KeyCode.Escape);
        Assert.True(nivel.isPaused && nivel.menu.activeSelf);
        // With timeScale at 0, five frames of forward input must leave the position unchanged.
        Assert.Equal(0, Time.timeScale);
        Vector3 antes = fps.transform.position;
        Motor.Eixo("Vertical", 1);
        Motor.Quadros(5);
        Motor.Eixo("Vertical", 0);
        Assert.Equal(Pos(antes), Pos(fps.transform.position));
        Jogar.Tecla(KeyCode.Escape);
        Assert.False(nivel.isPaused || nivel.menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // ExitLevel is called while paused again, and it must still restore timeScale to 1 and
        // load the main menu scene on the next frame.
        Jogar.Tecla(KeyCode.Escape);
        nivel.ExitLevel();
        Motor.Quadro();
        Assert.Equal("Menu Principal", Motor.CenaAtual);
        Assert.Equal(1, Time.timeScale);
    }
}

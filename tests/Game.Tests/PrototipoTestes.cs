/*
 * Tests the Teste prototype scene: mouse-look on the main camera, grabbing pieces with the left
 * button, snapping their connections into a shared group with one Rigidbody, splitting groups with
 * the right button, and the screenshot written when the scene opens. AbrirTeste redirects
 * Application.dataPath to the test folder before loading. Juntar holds a piece while turning the
 * view until it joins a group.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PrototipoTestes : Base
{
    Transform AbrirTeste()
    {
        Application.dataPath = pasta;
        Directory.CreateDirectory(pasta);
        Abrir("Teste");
        return Camera.main.transform;
    }

    static Transform Peca(string nome) => GameObject.Find(nome).transform;

    // Segura a peça no centro da tela e vira o mouse até o grupo se formar
    static void Juntar(Transform peca, float giro)
    {
        Motor.ApertarMouse(0);
        Motor.Quadro();
        Jogar.Mouse(giro, 0);
        // Waits up to 200 frames for the held piece to gain a parent, that is, to join a group.
        for (int i = 0; i < 200 && peca.parent == null; i++) Motor.Quadro();
        Motor.SoltarMouse(0);
        Motor.Quadro();
    }

    [Fact]
    public void MouseGiraACameraComLimiteVertical()
    {
        Transform camera = AbrirTeste();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Jogar.Mouse(6, 0);
        Motor.Quadro();
        // One mouse unit turns 2 degrees, so 6 gives a yaw of 12 and -10 vertical gives a pitch of
        // 20.
        Assert.Equal(12f, camera.eulerAngles.y, 2);
        Jogar.Mouse(0, -10);
        Motor.Quadro();
        Assert.Equal(20f, camera.localRotation.eulerAngles.x, 2);
        Jogar.Mouse(0, -200);
        // A push of -200 would mean 400 degrees, so the pitch stops at the 88 clamp.
        Assert.Equal(88f, camera.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void SeguraPuxaEJuntaPecasEmGrupos()
    {
        Transform camera = AbrirTeste();
        Transform a = Peca("PecaA"), b = Peca("PecaB"), c = Peca("PecaC");
        Rigidbody rb = a.GetComponent<Rigidbody>();
        Motor.ApertarMouse(0);
        Motor.Quadro();
        Assert.False(rb.useGravity);
        Jogar.Mouse(3, 0);
        Motor.Quadro();
        // While held, gravity is off and moving the mouse right drags the piece with positive x
        // velocity.
        Assert.True(rb.velocity.x > 0 && a.position.x > 0);
        Motor.SoltarMouse(0);
        Motor.Quadro();
        Assert.True(rb.useGravity);

        // Conexões giradas: a peça segurada encaixa com a rotação da outra
        a.rotation = Quaternion.Euler(200, 0, 0);
        b.rotation = Quaternion.Euler(40, 0, 0);
        Juntar(a, 3);
        Assert.True(Vector3.Distance(a.rotation * Vector3.up, b.rotation * Vector3.up) < 0.01f && Vector3.Distance(a.forward, b.forward) < 0.01f);
        Transform grupo = a.parent;
        Assert.Equal("GrupoDeObjetos", grupo.tag);
        Assert.Same(grupo, b.parent);
        Assert.NotNull(grupo.GetComponent<Rigidbody>());
        Assert.Null(a.GetComponent<Rigidbody>());
        Assert.Null(b.GetComponent<Rigidbody>());

        // Headings are atan2(x, z) in degrees, and halving the difference converts degrees to
        // mouse units at 2 degrees per unit.
        float paraC = MathF.Atan2(c.position.x, c.position.z) * Mathf.Rad2Deg, encaixe = MathF.Atan2(3.2f, 3f) * Mathf.Rad2Deg;
        Jogar.Mouse((paraC - camera.eulerAngles.y) / 2, 0);
        Motor.Quadro();
        Juntar(c, (encaixe - paraC) / 2);
        Assert.Same(grupo, c.parent);
        Assert.Equal(3, grupo.childCount);
    }

    [Fact]
    public void BotaoDireitoSeparaEAsConexoesVoltamDepoisDe2s()
    {
        AbrirTeste();
        Transform a = Peca("PecaA"), b = Peca("PecaB");
        Juntar(a, 6);
        Transform grupo = a.parent;
        Jogar.Clique(1);
        Assert.Null(a.parent);
        Assert.Null(b.parent);
        Assert.True(grupo == null);
        Assert.NotNull(a.GetComponent<Rigidbody>());
        Assert.NotNull(b.GetComponent<Rigidbody>());
        Assert.False(a.GetChild(0).gameObject.activeSelf);
        Assert.All(b.Cast<Transform>(), t => Assert.False(t.GetComponent<Connection>().colisao));
        // At 0.02 s per frame, 95 frames is 1.9 s, still inside the 2 s wait, and 105 frames is
        // 2.1 s, past it.
        Motor.Quadros(95);
        Assert.False(a.GetChild(0).gameObject.activeSelf);
        Motor.Quadros(10);
        Assert.True(a.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void ScreenshotSalvaAVistaNoTamanhoDaTela()
    {
        AbrirTeste();
        var png = BigGustave.Png.Open(File.ReadAllBytes(Path.Combine(pasta, "cameracapture.png")));
        Assert.Equal((Screen.width, Screen.height), (png.Width, png.Height));
        // The capture must not leave the main camera rendering into a texture.
        Assert.Null(Camera.main.targetTexture);
    }
}

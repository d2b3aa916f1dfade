/*
 * Covers the in-game PC: the email list built for the current phase, email expand and collapse,
 * printing an attachment into a photo object, and the Emails asset that mirrors read and collected
 * flags into PersistentVars. Tests either start from the main menu to choose the phase or enter
 * the level directly. They then inspect TestePc's child items and the files written under pasta.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PcTestes : Base
{
    static string Texto(GameObject go) => go.GetComponent<TMP_Text>().text;

    [Fact]
    public void EmailsDaFaseAtualNaoLidosEPreviaCortada()
    {
        Abrir("Menu Principal");
        var menu = Jogar.Achar<MainMenuController>();
        menu.AlterarSave(1);
        menu.IniciarJogo(2);
        menu.IniciarJogo(1);
        // Flags set on the saved list before the PC builds its items are not seen by them, so both
        // listed emails come back unread and uncollected.
        foreach (Mensagem e in PersistentVars.instance.GetEmails()) e.lido = e.anexoColetado = true;
        Motor.Quadros(3);
        var pc = Jogar.Achar<TestePc>();
        var itens = pc.transform.Cast<Transform>().Select(t => t.GetComponent<MensagenEmail>()).ToList();
        // Only phase 1 emails are listed, since it was the last phase started, with e2 first.
        Assert.Equal(new[] { "f1e2", "f1e1" }, itens.Select(m => m.email.id));
        Assert.All(itens, m => Assert.False(m.email.lido || m.email.anexoColetado));
        Assert.Equal(1, pc.levelGuess.itemsTotais);
        MensagenEmail m = itens[0];
        Assert.Equal("Foto da caneca", Texto(m.titulo));
        // The collapsed preview is cut short and ends with " ...", and formatarPreviaEmail keeps
        // only the text before the first newline.
        Assert.Equal("Preciso de uma foto da caneca ...", Texto(m.conteudo));
        Assert.Equal("Envio a referência do vaso.", m.formatarPreviaEmail("Envio a referência do vaso.\nFaça a foto igual."));
        Assert.NotEqual(m.emailAberto, m.conteudoEmail.transform.GetChild(0).GetComponent<Image>().sprite);

        // Opening shows the full description and footer, marks the email read and switches to the
        // emailAberto sprite. A second call restores the preview.
        m.AlternarEmail();
        Assert.Equal(m.email.descricao, Texto(m.conteudo));
        Assert.True(m.rodaPe.activeSelf);
        Assert.True(m.email.lido);
        Assert.Equal(m.emailAberto, m.conteudoEmail.transform.GetChild(0).GetComponent<Image>().sprite);
        m.AlternarEmail();
        Assert.Equal("Preciso de uma foto da caneca ...", Texto(m.conteudo));
        Assert.False(m.rodaPe.activeSelf);

        pc.gameController.computerView = true;
        pc.DesligarPc();
        Assert.False(pc.gameController.computerView);
    }

    [Fact]
    public void ImprimirReferenciaGeraPolaroidComImagem()
    {
        EntrarNaFase();
        var pc = Jogar.Achar<TestePc>();
        MensagenEmail m = EmailComAnexo(pc);
        photoObject foto = Imprimir(pc);

        // The photo appears at the printer's position.
        Assert.Equal(pc.impresora.transform.position.ToString(), foto.transform.position.ToString());
        Assert.True(PersistentVars.instance.GetEmails().First(e => e.id == m.email.id).anexoColetado);
        Assert.False(m.botaoAnexo.GetComponent<Button>().interactable);
        Assert.Equal(Color.gray, m.botaoAnexo.GetComponent<Image>().color);
        Assert.Equal("Anexo Coletado", Texto(m.botaoAnexo.transform.GetChild(0).gameObject));
        string arquivo = Path.Combine(pasta, "Resources", "Imagens", "ImagemCapturada_f1e2.png");
        // The capture file must start with the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(arquivo).Take(4));
        Texture textura = foto.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(foto.larguraDaCaptura, textura.width);
        Assert.Contains(foto, pc.levelGuess.photos);
        Assert.Equal("Caneca", foto.tagObjeto);
        Assert.InRange(foto.objectiveR, 75, 124);
        // Printing leaves no helper object at posicaoObjeto and destroys the photo's camera
        // position object.
        Assert.Equal(0, pc.posicaoObjeto.childCount);
        Assert.True(foto.cameraFotoPositionObj == null);
    }

    [Fact]
    public void EmailsAssetMarcaNasDuasListas()
    {
        Abrir("Menu Principal");
        var menu = Jogar.Achar<MainMenuController>();
        menu.AlterarSave(1);
        menu.IniciarJogo(1);
        var asset = ScriptableObject.CreateInstance<Emails>();
        asset.emails = JsonUtility.FromJson<MensagemList>(Resources.Load<TextAsset>("Emails_por_fase/emails_fase_1").text).mensagens;
        // Marking on the asset also updates the matching email in PersistentVars, and collecting
        // an attachment does not mark it read.
        asset.MarcarComoLido("f1e1");
        asset.anexoColetado("f1e2");
        Mensagem Salvo(string id) => PersistentVars.instance.GetEmails().First(e => e.id == id);
        Assert.True(asset.emails[0].lido && Salvo("f1e1").lido);
        Assert.True(asset.emails[1].anexoColetado && Salvo("f1e2").anexoColetado);
        Assert.False(asset.emails[1].lido || Salvo("f1e2").lido);
    }
}

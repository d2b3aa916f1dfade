using UnityEngine;

/// <summary>
/// JsonUtility maps these public fields to the JSON keys of the slot files and of newSave by name,
/// so renaming a field drops that value when a save is read.
/// </summary>
[System.Serializable]
public class Fases
{
    public int id;
    public string Nome;
    public int TempoMaximo;
    public int Pontos;
    public bool Concluida;
    public bool Desbloqueada; //Indica se a fase está desbloqueada
    public string MotivoBloqueio; // Indica o motivo do bloqueio da fase (caso bloqueada)
    public int Estrelas;
    public int PontuacaoMaxima; // Pontuação máxima da fase

    // Construtor
    public Fases(int id, string Nome, int TempoMaximo, int Pontos, bool Concluida, bool Desbloqueada, string MotivoBloqueio, int Estrelas)
    {
        this.id = id;
        this.Nome = Nome;
        this.TempoMaximo = TempoMaximo;
        this.Pontos = Pontos;
        this.Concluida = Concluida;
        this.Desbloqueada = Desbloqueada;
        this.MotivoBloqueio = MotivoBloqueio;
        this.Estrelas = Estrelas;
    }
}

/*
 * Plays player sounds on two AudioSources. FixedUpdate restarts a footstep clip whenever movement
 * input is present and the cooldown has passed. TocarAudio maps a fixed set of event names to
 * clips.
 */
using UnityEngine;

public class soundController : MonoBehaviour
{
    public float tempo = 0f;
    public float cooldown = 0.03f;
    public AudioClip[] passos;
    public AudioClip[] caixa;
    public AudioClip objetos;
    public AudioClip papel;
    public AudioClip foto;
    
    public AudioSource somPlayer;
    public AudioSource somDrone;

    void Start()
    {
        
    }

    private void FixedUpdate() {
        // In FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 step the timer passes
        // the 0.03 cooldown every second step, so footsteps restart every 0.04 s while moving.
        tempo += Time.deltaTime;
        Debug.Log(tempo);
        if ( Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0) {
            if (tempo > cooldown) {
                somPlayer.Stop();
                // The integer Random.Range excludes its upper bound, so only passos[0] or
                // passos[1] is picked.
                somPlayer.clip = passos[Random.Range(0, 2)];
                tempo = 0;
                somPlayer.Play();
            }
        }
    }

    /// <summary>
    /// Names that do not match a case play nothing. The box cases need caixa to hold at least three
    /// clips.
    /// </summary>
    public void TocarAudio(string nome) {
        switch (nome) {
            case "pegar caixa":
                somPlayer.Stop();
                somPlayer.clip = caixa[0];
                somPlayer.Play();
                break;
            case "abrir caixa":
                somPlayer.Stop();
                somPlayer.clip = caixa[1];
                somPlayer.Play();
                break;
            case "soltar caixa":
                somPlayer.Stop();
                somPlayer.clip = caixa[2];
                somPlayer.Play();
                break;
            case "tirar foto":
                // This stops the player source but plays the photo clip on the drone source.
                somPlayer.Stop();
                somDrone.clip = foto;
                somDrone.Play();
                break;
            case "pegar objeto":
                somPlayer.Stop();
                somPlayer.clip = objetos;
                somPlayer.Play();
                break;
            case "pegar foto":
                somPlayer.Stop();
                somPlayer.clip = papel;
                somPlayer.Play();
                break;
        }
    }
}

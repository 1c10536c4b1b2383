/*
 * Runs the mom inspection while WorldLogic.IsGame is false: it finishes the MomTiming countdown,
 * shows mom, and after PunishmentTiming seconds checks the "Broken" container. Leftover broken
 * items cost a strike, which lights the matching strike_N sprite and raises the music level. Below
 * three strikes, the broken items are cleared and play resumes with a new 30 to 60 second timer.
 * The third strike sets DadScene, which keeps dad shown until Restart. The state is static so
 * GameoverButton can reset it.
 */
using System;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;

public class PunishmentLogic : MonoBehaviour
{
    public static float PunishmentTiming;
    public static int MistakesCount;
    private static GameObject _mom;
    private static GameObject _dad;
    private static bool _momScene;
    private static bool _momRage;
    public static bool DadScene;

    /// <summary>
    /// Finds mom and dad before hiding them, because GameObject.Find does not return inactive
    /// objects. Restart depends on these stored references.
    /// </summary>
    void Start()
    {
        _mom = GameObject.Find("mom");
        _mom.SetActive(false);
        _momScene = false;
        _dad = GameObject.Find("dad");
        _dad.SetActive(false);
        DadScene = false;
        _momRage = false;
        PunishmentTiming = 3;
        MistakesCount = 0;
    }

    // Restart
    public static void Restart()
    {
        _mom.SetActive(false);
        _momScene = false;
        _dad.SetActive(false);
        DadScene = false;
        _momRage = false;
        PunishmentTiming = 3;
        MistakesCount = 0;
        // Strike sprites are hidden by pushing their sort order to -10 and shown by setting it to
        // 10.
        GameObject.Find("strike_1").GetComponent<SpriteRenderer>().sortingOrder = -10;
        GameObject.Find("strike_2").GetComponent<SpriteRenderer>().sortingOrder = -10;
        GameObject.Find("strike_3").GetComponent<SpriteRenderer>().sortingOrder = -10;
    }

    // Update is called once per frame
    void Update()
    {
        // WorldLogic stops play with about 2 seconds left on MomTiming; that remainder is counted
        // down here before mom appears.
        if (!WorldLogic.IsGame)
        {
            // timing
            if (WorldLogic.MomTiming > 0)
            {
                WorldLogic.MomTiming -= Time.deltaTime;
            }
            else
            {
                _momScene = true;
            }
            
            // events
            if (DadScene)
            {
                _dad.SetActive(true);
            }
            else if (_momScene)
            {
                // The rage sound plays once per visit, guarded by _momRage.
                if (GameObject.Find("Broken").transform.childCount > 0 && !_momRage)
                {
                    SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.MomRage);
                    _momRage = true;
                }
                _mom.SetActive(true);
                if (PunishmentTiming > 0)
                {
                    PunishmentTiming -= Time.deltaTime;
                }
                else
                {
                    if (GameObject.Find("Broken").transform.childCount > 0)
                    {
                        // MistakesCount 1 to 3 lights strike_1 to strike_3. It also sets music
                        // level 1 or 2, and 3 stops the music because SetLvl treats it as out of
                        // range.
                        MistakesCount += 1;
                        GameObject.Find("strike_" + MistakesCount).GetComponent<SpriteRenderer>().sortingOrder = 10;
                        BGMAudioController.SetLvl(MistakesCount);
                        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.MomCleanup);
                    }
                    if (MistakesCount < 3)
                    {
                        var trans = GameObject.Find("Broken").transform.GetComponentsInChildren<Transform>();
                        foreach (var brokenGo in trans.Where(n => n.name.Contains("broken_")))
                        {
                            Destroy(brokenGo.gameObject);
                        }
                        WorldLogic.MomTiming = Random.Range(30f, 60f);
                        WorldLogic.IsGame = true;
                        _momScene = false;
                        _momRage = false;
                        _mom.SetActive(false);
                        PunishmentTiming = 3;
                    }
                    else
                    {
                        DadScene = true;
                        BGMAudioController.SetLvl(3);
                        SFXAudioController.PlaySfx(SFXAudioController.CpAudioType.GameOver);
                    }
                }
            }
        }
    }
}

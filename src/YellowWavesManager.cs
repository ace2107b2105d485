/*
 * Gives other code one place to start an easy or medium wave and to read each service's
 * completed-layer count, passing every call on to the matching service.
 */
using UnityEngine;

public class YellowWavesManager : MonoBehaviour
{
    public EasyYellowWavesService easyYellowWavesService;
    public MediumYellowWavesService mediumYellowWavesService;
    private bool isDone = false;
    private int layersCompleted = 0;
    private float waveLoopTime = .25f;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    public void StartEasyWave()
    {
        easyYellowWavesService.StartRandomNextWave();
    }

    public int GetEasyLayersCompleted()
    {
        return easyYellowWavesService.GetLayersCompleted();
    }

    public void StartMediumWave()
    {
        mediumYellowWavesService.StartRandomNextWave();
    }

    public int GetMediumLayersCompleted()
    {
        return mediumYellowWavesService.GetLayersCompleted();
    }

    /// <summary>
    /// Resets both services together, so both their counts and done flags start over.
    /// </summary>
    public void ResetAllWaveStatuses()
    {
        easyYellowWavesService.ResetWaveStatus();
        mediumYellowWavesService.ResetWaveStatus();
    }
}

/*
 * Turns integer weights into a table of fractions and draws an index from it by running sums.
 * Example: weights {1, 3} become {0.25, 0.75}; a draw of 0.6 passes 0.25 and reaches 1.0 at index
 * 1, which is returned. When the entries sum below the draw, index 0 is returned.
 */
using System;
using UnityEngine;

//Script con utils como las ruletas de item
public class TequilaUtils : MonoBehaviour 
{
    public static int GetRandomIndexFromRoulette(float[] roulette)
    {
        float randomNumber = UnityEngine.Random.Range(0.01f, 1.0f);

        float cumulus = 0;

        for (int i = 0; i < roulette.Length; i++)
        {
            cumulus += roulette[i];

            if (randomNumber <= cumulus)
            {
                return i;
            }
        }

        return 0;
    }

    public static float[] CreateRouletteFromProbabilities( int[] probabilities)
    {
        float[] roulette= new float[probabilities.Length];
        //Nos aseguramos de que la suma de todas las propbabilidades sea 1
        float probabilitiesSum =0;

        for (int i = 0; i < probabilities.Length; i++)
        {
            probabilitiesSum +=probabilities[i];
        }

        for (int i= 0; i < probabilities.Length; i++)
        {
            roulette[i] = probabilities[i] / probabilitiesSum;
        }

        return roulette; 
    }
}

/*
 * Lists four category options; implicit values run 0 to 3, so reordering changes their numbers.
 */
using UnityEngine;

public enum CategoryType
{
  TC, TC_PISTA, TC_MOURAS, TC_PISTA_MOURAS
}

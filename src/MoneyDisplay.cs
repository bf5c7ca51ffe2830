/*
 * Money holds three currency amounts and supports adding and ordering them. MoneyDisplay shows the
 * real and ingame amounts in UI texts. With isAccount set, enabling starts polling the account
 * every half second, and a text is rewritten only when its amount changes. Disabling stops the
 * polling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Money {
  public int ingame         = 0;
  public int real           = 0;
  public int special        = 0;

  /// <summary>
  /// Returns a new instance and leaves both operands unchanged.
  /// </summary>
  public Money Add(Money money) {
    return new Money {
      ingame  = ingame  + money.ingame,
      real    = real    + money.real,
      special = special + money.special
    };
  }


  public bool More(Money money) {
    // Weights are real > special > ingame. A double holds about 15 digits, so the ingame part
    // still counts beside the real one.
    double value = real * 1e11 + special * 1e6 + ingame;
    double otherValue = money.real * 1e11 + money.special * 1e6 + money.ingame;
    // For example, real 1 beats ingame 999999, since 1e11 > 999999. Equal values return false.
    if(value > otherValue) {
      return true;
    } else {
      return false;
    }
  }

  public string ToString() {
    return "Money[ ingame=" + ingame + " real=" + real + " special=" + special + "]";
  }

}

public class MoneyDisplay : MonoBehaviour {
  public UnityEngine.UI.Text textIngame;
  public UnityEngine.UI.Text textReal;
  public bool isAccount = false;
  /// <summary>
  /// Starting at -1 makes the first Set with non-negative amounts write both texts.
  /// </summary>
  private int real      = -1;
  private int ingame    = -1;

  private IEnumerator ieCheck;

  private void OnEnable() {
    if(isAccount) {
      Check();
    }
  }

  private void OnDisable() {
    if(ieCheck != null) {
      // Cleared after the stop, so Check starts polling again on the next enable.
      StopCoroutine(ieCheck);
      ieCheck = null;
    }
  }

  private void Check() {
    Money money = ACCOUNT.GetMoney();
    Set(money);
    if(ieCheck == null) {
      ieCheck = IECheck();
      StartCoroutine(ieCheck);
    }
  }

  private IEnumerator IECheck() {
    yield return new WaitForSeconds(0.5f);
    // ieCheck is cleared before Check runs, so Check sees null and schedules the next wait. This
    // keeps the chain of half-second checks going.
    ieCheck = null;
    Check();
  }

  /// <summary>
  /// Null money is ignored. When a text is missing, its cached amount is not updated. The special
  /// amount is never shown.
  /// </summary>
  public void Set(Money money) {
    if(money != null) {
      if(money.real != real) {
        if(textReal != null) {
          textReal.text = money.real.ToString();
          real = money.real;
        }
      }
      if(money.ingame != ingame) {
        if(textIngame != null) {
          textIngame.text = money.ingame.ToString();
          ingame = money.ingame;
        }
      }
      
    }
  }
}

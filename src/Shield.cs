/*
 * Shows the "attack" marker turned toward anything tagged "Collider" that enters this trigger,
 * then hides it after 2 seconds.
 */
using System.Collections;
using UnityEngine;

public class Shield : GameCtrlBase {
    private void OnTriggerEnter(Collider other) {
        if (other.tag.Equals("Collider")) {
            StartCoroutine(ShowAttackPos(other.transform.position));
        }
    }

    private IEnumerator ShowAttackPos(Vector3 pos) {
        NGUITools.SetActive(this["attack"].target.gameObject, true);
        this["attack"].target.transform.LookAt(pos);
        yield return new WaitForSeconds(2f);
        NGUITools.SetActive(this["attack"].target.gameObject, false);
    }
}

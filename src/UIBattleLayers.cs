/*
 * Brings one pair of canvases in front of the other by moving each pair's sortingOrder one step
 * apart. UpdateLayer(1) raises panel1 and panel1b and lowers panel2 and panel2b; any other value
 * does the reverse.
 */
using UnityEngine;

public class UIBattleLayers : MonoBehaviour
{
    public Canvas panel1;
    public Canvas panel1b;
    public Canvas panel2;
    public Canvas panel2b;

    public void UpdateLayer(int panel)
    {
        // The changes add up over calls: two calls of UpdateLayer(1) move each pair two steps from
        // where it started.
        if (panel == 1)
        {
            this.panel1.sortingOrder = this.panel1.sortingOrder + 1;
            this.panel1b.sortingOrder = this.panel1b.sortingOrder + 1;
            this.panel2.sortingOrder = this.panel2.sortingOrder - 1;
            this.panel2b.sortingOrder = this.panel2b.sortingOrder - 1;
        }
        else
        {
            this.panel1.sortingOrder = this.panel1.sortingOrder - 1;
            this.panel1b.sortingOrder = this.panel1b.sortingOrder - 1;
            this.panel2.sortingOrder = this.panel2.sortingOrder + 1;
            this.panel2b.sortingOrder = this.panel2b.sortingOrder + 1;
        }
    }
}

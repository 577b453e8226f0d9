/*
 * Builds two 20 by 20 grids of copies of the object named map, one parented under mapchip_box and
 * one under mapmark_box. Each copy's GUITexture pixel inset is placed at its screen cell.
 */
using UnityEngine;

public class CreateMap : MonoBehaviour {


    int size = 10;
    int start_x = 30;
    int start_y = 450;

	// Use this for initialization
	void Start () {

        GameObject template = GameObject.Find("map");
        for (int y = 0; y < 20; y++)
        {
            for (int x = 0; x < 20; x++)
            {
                GameObject chip = GameObject.Instantiate(template);
                chip.gameObject.transform.parent = GameObject.Find("mapchip_box").gameObject.transform;
                // Names encode row then column, so map3_5 is row 3, column 5; the mark grid uses
                // the same scheme.
                chip.name = "map" + y + "_" + x;
                Rect position = chip.transform.GetComponent<GUITexture>().pixelInset;
                // Columns step right and rows step down from (30, 450) by size; for y 2 and x 3, x
                // is 30 + 30 = 60 and y is 450 - 20 = 430. Width and height keep the template's
                // values.
                position.x = start_x + x * size;
                position.y = start_y - y * size;
                position.width = position.width;
                position.height = position.height;

                chip.transform.GetComponent<GUITexture>().pixelInset = position;

                GameObject mark = GameObject.Instantiate(template);
                mark.gameObject.transform.parent = GameObject.Find("mapmark_box").gameObject.transform;
                mark.name = "mark" + y + "_" + x;
                position = mark.transform.GetComponent<GUITexture>().pixelInset;
                position.x = start_x + x * size;
                position.y = start_y - y * size;
                position.width = position.width;
                position.height = position.height;

                mark.transform.GetComponent<GUITexture>().pixelInset = position;
            }
        }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

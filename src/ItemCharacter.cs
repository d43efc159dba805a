// One knife's data, read from Resources/data_knives.txt by ReadKnives.
public class ItemCharacter {
	public int price;
	public int weigth;
	public int rotationSpeed;
}

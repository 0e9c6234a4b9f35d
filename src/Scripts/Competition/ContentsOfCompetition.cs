using UnityEngine;

namespace Revive
{
	/// <summary>
	/// Text and images for the competition button, the first popup and the results footer. The
	/// Texture2D fields hold asset references, not data.
	/// </summary>
	[System.Serializable]
	public class ContentsOfCompetition
	{

		/// <summary>
		/// Unity serializes public fields by name, so renaming one changes its stored key.
		/// </summary>
		public int ID;
		/******************************************************
		 * 
		 * TEXT AND IMAGES BUTTON BEFORE LOGIN IN
		 * 
		 * CAMPOS USADOS NO BOTÃO
		 * 
		******************************************************/
		public string main_competition_button;
		public string main_competition_button_off;
		public string main_competition_button_noInternet;

		/******************************************************
		 * 
		 * TEXT AND IMAGES FOR FIRST POPUP COMPETITION
		 * 
		 * VALE PARA QUANDO ABRIR O POPUP DE ONLINE COMPETITION
		 * 
		******************************************************/

		public string fc_face_tagline;
		public Texture2D free_car_image;
		public string fc_face_rules_tagline;
		public string fc_face_rules_1;
		public string fc_face_rules_3;
		public string fc_face_btn_1;
		public string fc_face_btn_2;
		public string fc_face_ppup_key_received_1;
		public string fc_face_ppup_key_received_2;

		/******************************************************
		 * 
		 * TEXT AND IMAGES FOR FOOTER (RESULT / LEADERBOARD)
		 * 
		 * USADO NO RODAPÉ DA TELA DE RESULTADOS E LEADERBOARD
		 * 
		******************************************************/

		public Texture2D competition_logo;
		public Texture2D no_send_bottom;
		public string no_send_bottom_txt;


	}
}

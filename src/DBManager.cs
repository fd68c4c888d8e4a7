using UnityEngine;
using System;
using System.IO;
using SimpleJSON;

/// <summary>
/// 로컬 DB 관리 (Application.persistentDataPath 의 SQLite 파일 하나)
/// 서버에서 받는 기획 데이터(INFO_xxx)와 클라이언트 저장 데이터(INFO_GAME_CLIENT, INFO_USER_CLIENT ...)가 같이 들어 있다.
/// DB 파일을 처음 만들때 schema.sql(Resources)을 실행해 로컬 테이블을 만든다.
/// </summary>
public class DBManager : SingleInstance<DBManager>
{
	public const string DBFileName = "game_info.db";
	public const string SchemaName = "schema.sql";

	private SqliteDatabase _MainDatabase;

	public SqliteDatabase MainDatabase
	{
		get
		{
			if (_MainDatabase == null)
				OpenDatabase();
			return _MainDatabase;
		}
	}

	private void OpenDatabase()
	{
		string path = Path.Combine(Application.persistentDataPath, DBFileName);
		bool isNew = !File.Exists(path);

		_MainDatabase = new SqliteDatabase(path);
		_MainDatabase.Open();

		if (isNew)
		{
			TextAsset schema = Resources.Load(SchemaName, typeof(TextAsset)) as TextAsset;
			if (schema == null || string.IsNullOrEmpty(schema.text))
				Debug.LogError("DBManager : schema not found (" + SchemaName + ")");
			else
				_MainDatabase.ExecuteScript(schema.text);
		}
	}

	/// <summary>
	/// select 실행. 실패하면 빈 테이블
	/// </summary>
	public DataTable ExecuteQuery(string query)
	{
		try
		{
			return MainDatabase.ExecuteQuery(query);
		}
		catch (Exception e)
		{
			Debug.LogError("DBManager.ExecuteQuery : " + query + "\n" + e.Message);
			return new DataTable();
		}
	}

	/// <summary>
	/// insert, update, delete 실행
	/// </summary>
	public int ExecuteNonQuery(string query)
	{
		try
		{
			return MainDatabase.ExecuteNonQuery(query);
		}
		catch (Exception e)
		{
			Debug.LogError("DBManager.ExecuteNonQuery : " + query + "\n" + e.Message);
			return 0;
		}
	}

	/// <summary>
	/// gamedata/load_info_db.php 응답의 기획 데이터 저장
	/// data["info_db"] = [ { "table": 테이블 이름, "sql": 그 테이블을 만들고 채우는 SQL }, ... ]
	/// 받은 테이블은 통째로 바꾼다.
	/// </summary>
	public void setInfoData(JSONNode data)
	{
		JSONNode infoList = data["info_db"];
		if (infoList == null)
			return;

		for (int i = 0; i < infoList.Count; i++)
		{
			string table = infoList[i]["table"].Value;
			string sql = infoList[i]["sql"].Value;
			if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(sql))
				continue;

			try
			{
				MainDatabase.ExecuteScript("BEGIN;");
				MainDatabase.ExecuteScript("DROP TABLE IF EXISTS " + table + ";");
				MainDatabase.ExecuteScript(sql);
				MainDatabase.ExecuteScript("COMMIT;");
			}
			catch (Exception e)
			{
				Debug.LogError("DBManager.setInfoData : " + table + "\n" + e.Message);
				try { MainDatabase.ExecuteScript("ROLLBACK;"); } catch (Exception) { }
			}
		}

		// 읽어둔 문구와 기획 데이터는 다시 읽게 한다
		if (SingleInstance<StringManager>.IsInstanceNotNull())
			SingleInstance<StringManager>.Instance.Destroy();
		if (SingleInstance<ClientDataManager>.IsInstanceNotNull())
			SingleInstance<ClientDataManager>.Instance.Destroy();
	}

	/// <summary>
	/// 기획 데이터를 받은 시간 저장 (다음 load_info_db.php 요청에 보낸다)
	/// </summary>
	public void setUpdatedTimeInfo(int updatedTime)
	{
		SingleInstance<ClientDataManager>.Instance.setUserClientData("updatedTime", updatedTime.ToString());
	}

	/// <summary>
	/// 약관 저장 (지금 언어)
	/// </summary>
	public void setAccessTerm(string PersonalComment, string ServiceComment, string UpdateDate)
	{
		ExecuteNonQuery(CommonNew.StrBuilder.AppendFormat("insert or replace into INFO_CLIENT_ACCESS_TERMS values('{0}', '{1}', '{2}', '{3}')",
			Escape(SingleInstance<GameManager>.Instance.GameLanguage), Escape(UpdateDate), Escape(PersonalComment), Escape(ServiceComment)).ToString());

		// 약관 캐시를 비운다
		if (SingleInstance<ClientDataManager>.IsInstanceNotNull())
			SingleInstance<ClientDataManager>.Instance.Destroy();
	}

	/// <summary>
	/// 로그아웃. IsTokenDelete 이면 저장된 게스트 키도 지운다
	/// </summary>
	public void logOut(bool IsTokenDelete)
	{
		if (IsTokenDelete)
			SingleInstance<ClientDataManager>.Instance.RemoveUserClientData("GUEST_KEY");

		if (SingleInstance<ClientDataManager>.IsInstanceNotNull())
			SingleInstance<ClientDataManager>.Instance.Destroy();
		if (SingleInstance<StringManager>.IsInstanceNotNull())
			SingleInstance<StringManager>.Instance.Destroy();
	}

	public override void Destroy()
	{
		if (_MainDatabase != null)
		{
			_MainDatabase.Close();
			_MainDatabase = null;
		}
		base.Destroy();
	}

	private static string Escape(string text)
	{
		return text == null ? string.Empty : text.Replace("'", "''");
	}
}

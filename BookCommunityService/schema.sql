-- BookCommunity database for MariaDB: tables, views and the stored procedures the service calls. Safe to re-run.
CREATE DATABASE IF NOT EXISTS BookCommunity CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'bookcommunity'@'localhost' IDENTIFIED BY 'bookcommunity';
GRANT EXECUTE ON BookCommunity.* TO 'bookcommunity'@'localhost';
USE BookCommunity;

CREATE TABLE IF NOT EXISTS USER_INFO (ID INT AUTO_INCREMENT PRIMARY KEY, UserName VARCHAR(50) NOT NULL UNIQUE, RealName VARCHAR(50),
	Password VARCHAR(64), Address VARCHAR(200), Email VARCHAR(100), MobilePhone VARCHAR(30), HomePhone VARCHAR(30), WorkPhone VARCHAR(30),
	Company VARCHAR(100), CompanyAddress VARCHAR(200), Credit INT);
CREATE TABLE IF NOT EXISTS BOOK_INFO (ID INT AUTO_INCREMENT PRIMARY KEY, BookNameChn VARCHAR(200), BookNameEng VARCHAR(200), Author VARCHAR(100),
	Translator VARCHAR(100), Press VARCHAR(100), ISBN VARCHAR(30), Summary TEXT, Contents TEXT, CoverPage VARCHAR(200), Status VARCHAR(20),
	Owner INT, CurrentShareInfo INT);
CREATE TABLE IF NOT EXISTS MESSAGE_INFO (ID INT AUTO_INCREMENT PRIMARY KEY, MessageFrom INT, MessageTo INT, Title VARCHAR(200), Body TEXT,
	SendDate DATETIME, HasRead INT, MessageType VARCHAR(20), ShareInfo INT);
CREATE TABLE IF NOT EXISTS SHARE_INFO (ID INT AUTO_INCREMENT PRIMARY KEY, Book INT, ShareFrom INT, ShareTo INT, PlanBeginDate DATETIME,
	PlanEndDate DATETIME, ActualBeginDate DATETIME, ActualEndDate DATETIME, Depreciation INT, Status VARCHAR(20));
CREATE TABLE IF NOT EXISTS ONLINE_INFO (ID INT AUTO_INCREMENT PRIMARY KEY);

-- The rows as the typed DataSets hold them, with the joined user and book names.
CREATE OR REPLACE VIEW V_USER AS SELECT ID, UserName, RealName, Address, Email, MobilePhone, HomePhone, WorkPhone, Company, CompanyAddress,
	Credit FROM USER_INFO;
CREATE OR REPLACE VIEW V_BOOK AS SELECT b.*, u.UserName Ownername FROM BOOK_INFO b LEFT JOIN USER_INFO u ON u.ID = b.Owner;
CREATE OR REPLACE VIEW V_MESSAGE AS SELECT m.*, s.UserName Sender, r.UserName Receiver FROM MESSAGE_INFO m
	LEFT JOIN USER_INFO s ON s.ID = m.MessageFrom LEFT JOIN USER_INFO r ON r.ID = m.MessageTo;
CREATE OR REPLACE VIEW V_SHARE AS SELECT s.*, b.BookNameChn, b.BookNameEng, o.UserName Owner, t.UserName Borrower FROM SHARE_INFO s
	LEFT JOIN BOOK_INFO b ON b.ID = s.Book LEFT JOIN USER_INFO o ON o.ID = s.ShareFrom LEFT JOIN USER_INFO t ON t.ID = s.ShareTo;

DELIMITER //
CREATE OR REPLACE PROCEDURE AuthenticateUser(pUserName TEXT, pPassword TEXT)
	SELECT ID FROM USER_INFO WHERE UserName = pUserName AND Password = pPassword //
CREATE OR REPLACE PROCEDURE GetUserInfo(pID INT) SELECT * FROM V_USER WHERE ID = pID //
CREATE OR REPLACE PROCEDURE ChangePassword(pID INT, pPassword TEXT) UPDATE USER_INFO SET Password = pPassword WHERE ID = pID //
CREATE OR REPLACE PROCEDURE SearchUserInfo(pValue TEXT)
	SELECT * FROM V_USER WHERE UserName LIKE CONCAT('%', pValue, '%') OR RealName LIKE CONCAT('%', pValue, '%') //
CREATE OR REPLACE PROCEDURE UserInfoInsertCommand(pRealName TEXT, pUserName TEXT, pPassword TEXT, pAddress TEXT, pEmail TEXT,
	pMobilePhone TEXT, pHomePhone TEXT, pWorkPhone TEXT, pCompany TEXT, pCompanyAddress TEXT, pCredit INT)
BEGIN
	INSERT INTO USER_INFO (RealName, UserName, Password, Address, Email, MobilePhone, HomePhone, WorkPhone, Company, CompanyAddress, Credit)
		VALUES (pRealName, pUserName, pPassword, pAddress, pEmail, pMobilePhone, pHomePhone, pWorkPhone, pCompany, pCompanyAddress, pCredit);
	SELECT * FROM V_USER WHERE ID = LAST_INSERT_ID();
END //
-- The password is kept when none is given (the typed DataSet carries none).
CREATE OR REPLACE PROCEDURE UserInfoUpdateCommand(pID INT, pRealName TEXT, pUserName TEXT, pPassword TEXT, pAddress TEXT, pEmail TEXT,
	pMobilePhone TEXT, pHomePhone TEXT, pWorkPhone TEXT, pCompany TEXT, pCompanyAddress TEXT, pCredit INT)
BEGIN
	UPDATE USER_INFO SET RealName = pRealName, UserName = pUserName, Password = IFNULL(pPassword, Password), Address = pAddress,
		Email = pEmail, MobilePhone = pMobilePhone, HomePhone = pHomePhone, WorkPhone = pWorkPhone, Company = pCompany,
		CompanyAddress = pCompanyAddress, Credit = pCredit WHERE ID = pID;
	SELECT * FROM V_USER WHERE ID = pID;
END //
CREATE OR REPLACE PROCEDURE UserInfoDeleteCommand(pID INT) DELETE FROM USER_INFO WHERE ID = pID //

CREATE OR REPLACE PROCEDURE SearchBooksFuzzy(pKeyword TEXT)
	SELECT * FROM V_BOOK WHERE CONCAT_WS(CHAR(1), BookNameChn, BookNameEng, Author, Translator, Press, ISBN, Summary, Contents)
		LIKE CONCAT('%', pKeyword, '%') //
CREATE OR REPLACE PROCEDURE SearchBooksExactly(pBookNameEng TEXT, pBookNameChn TEXT, pAuthor TEXT, pTranslator TEXT, pPress TEXT,
	pISBN TEXT, pSummary TEXT)
	SELECT * FROM V_BOOK WHERE (IFNULL(pBookNameEng, '') = '' OR BookNameEng = pBookNameEng)
		AND (IFNULL(pBookNameChn, '') = '' OR BookNameChn = pBookNameChn) AND (IFNULL(pAuthor, '') = '' OR Author = pAuthor)
		AND (IFNULL(pTranslator, '') = '' OR Translator = pTranslator) AND (IFNULL(pPress, '') = '' OR Press = pPress)
		AND (IFNULL(pISBN, '') = '' OR ISBN = pISBN) AND (IFNULL(pSummary, '') = '' OR Summary = pSummary) //
CREATE OR REPLACE PROCEDURE GetNewBooks()
	SELECT Author, BookNameChn, BookNameEng, Ownername Username FROM V_BOOK ORDER BY ID DESC LIMIT 10 //
CREATE OR REPLACE PROCEDURE BookInfoInsertCommand(pBookNameChn TEXT, pBookNameEng TEXT, pAuthor TEXT, pTranslator TEXT, pPress TEXT,
	pISBN TEXT, pSummary TEXT, pContents TEXT, pCoverPage TEXT, pStatus TEXT, pOwner INT, pCurrentShareInfo INT)
BEGIN
	INSERT INTO BOOK_INFO (BookNameChn, BookNameEng, Author, Translator, Press, ISBN, Summary, Contents, CoverPage, Status, Owner,
		CurrentShareInfo) VALUES (pBookNameChn, pBookNameEng, pAuthor, pTranslator, pPress, pISBN, pSummary, pContents, pCoverPage,
		pStatus, pOwner, pCurrentShareInfo);
	SELECT * FROM V_BOOK WHERE ID = LAST_INSERT_ID();
END //
CREATE OR REPLACE PROCEDURE BookInfoUpdateCommand(pID INT, pBookNameChn TEXT, pBookNameEng TEXT, pAuthor TEXT, pTranslator TEXT,
	pPress TEXT, pISBN TEXT, pSummary TEXT, pContents TEXT, pCoverPage TEXT, pStatus TEXT, pOwner INT, pCurrentShareInfo INT)
BEGIN
	UPDATE BOOK_INFO SET BookNameChn = pBookNameChn, BookNameEng = pBookNameEng, Author = pAuthor, Translator = pTranslator,
		Press = pPress, ISBN = pISBN, Summary = pSummary, Contents = pContents, CoverPage = pCoverPage, Status = pStatus,
		Owner = pOwner, CurrentShareInfo = pCurrentShareInfo WHERE ID = pID;
	SELECT * FROM V_BOOK WHERE ID = pID;
END //
CREATE OR REPLACE PROCEDURE BookInfoDeleteCommand(pID INT) DELETE FROM BOOK_INFO WHERE ID = pID //

CREATE OR REPLACE PROCEDURE GetMyMessages(pUID INT, pOnlyNew INT)
	SELECT * FROM V_MESSAGE WHERE MessageTo = pUID AND (pOnlyNew = 0 OR IFNULL(HasRead, 0) <> 1) ORDER BY SendDate DESC //
CREATE OR REPLACE PROCEDURE MessageInfoInsertCommand(pMessageFrom INT, pMessageTo INT, pTitle TEXT, pBody TEXT, pSendDate DATETIME,
	pHasRead INT, pMessageType TEXT, pShareInfo INT)
BEGIN
	INSERT INTO MESSAGE_INFO (MessageFrom, MessageTo, Title, Body, SendDate, HasRead, MessageType, ShareInfo)
		VALUES (pMessageFrom, pMessageTo, pTitle, pBody, IFNULL(pSendDate, NOW()), IFNULL(pHasRead, 0), pMessageType, pShareInfo);
	SELECT * FROM V_MESSAGE WHERE ID = LAST_INSERT_ID();
END //
CREATE OR REPLACE PROCEDURE MessageInfoUpdateCommand(pID INT, pMessageTo INT, pTitle TEXT, pBody TEXT, pSendDate DATETIME,
	pHasRead INT, pMessageType TEXT, pShareInfo INT)
BEGIN
	UPDATE MESSAGE_INFO SET MessageTo = pMessageTo, Title = pTitle, Body = pBody, SendDate = pSendDate, HasRead = pHasRead,
		MessageType = pMessageType, ShareInfo = pShareInfo WHERE ID = pID;
	SELECT * FROM V_MESSAGE WHERE ID = pID;
END //
CREATE OR REPLACE PROCEDURE MessageInfoDeleteCommand(pID INT) DELETE FROM MESSAGE_INFO WHERE ID = pID //

CREATE OR REPLACE PROCEDURE GetMyRelatedShareInfo(pUID INT) SELECT * FROM V_SHARE WHERE ShareFrom = pUID OR ShareTo = pUID //
-- BorrowIn, BorrowOut and InQueue of the home page.
CREATE OR REPLACE PROCEDURE GetMyHomeInfo(pUID INT)
BEGIN
	SELECT Owner OwnerUsername, BookNameChn, PlanEndDate FROM V_SHARE WHERE ShareTo = pUID AND Status = 'BORROWED';
	SELECT Borrower ReceiverUsername, BookNameChn, PlanEndDate FROM V_SHARE WHERE ShareFrom = pUID AND Status = 'BORROWED';
	SELECT Borrower ReceiverUsername, Owner OwnerUsername, BookNameChn, PlanEndDate FROM V_SHARE WHERE ShareTo = pUID AND Status = 'QUEUE';
END //
CREATE OR REPLACE PROCEDURE ShareInfoInsertCommand(pBook INT, pShareFrom INT, pShareTo INT, pPlanBeginDate DATETIME, pPlanEndDate DATETIME,
	pActualBeginDate DATETIME, pActualEndDate DATETIME, pDepreciation INT, pStatus TEXT)
BEGIN
	INSERT INTO SHARE_INFO (Book, ShareFrom, ShareTo, PlanBeginDate, PlanEndDate, ActualBeginDate, ActualEndDate, Depreciation, Status)
		VALUES (pBook, pShareFrom, pShareTo, pPlanBeginDate, pPlanEndDate, pActualBeginDate, pActualEndDate, pDepreciation, pStatus);
	SELECT * FROM V_SHARE WHERE ID = LAST_INSERT_ID();
END //
CREATE OR REPLACE PROCEDURE ShareInfoUpdateCommand(pID INT, pBook INT, pShareFrom INT, pShareTo INT, pPlanBeginDate DATETIME,
	pPlanEndDate DATETIME, pActualBeginDate DATETIME, pActualEndDate DATETIME, pDepreciation INT, pStatus TEXT)
BEGIN
	UPDATE SHARE_INFO SET Book = pBook, ShareFrom = pShareFrom, ShareTo = pShareTo, PlanBeginDate = pPlanBeginDate,
		PlanEndDate = pPlanEndDate, ActualBeginDate = pActualBeginDate, ActualEndDate = pActualEndDate, Depreciation = pDepreciation,
		Status = pStatus WHERE ID = pID;
	SELECT * FROM V_SHARE WHERE ID = pID;
END //
CREATE OR REPLACE PROCEDURE ShareInfoDeleteCommand(pID INT) DELETE FROM SHARE_INFO WHERE ID = pID //

CREATE OR REPLACE PROCEDURE OnlineInfoInsertCommand()
BEGIN
	INSERT INTO ONLINE_INFO () VALUES ();
	SELECT * FROM ONLINE_INFO WHERE ID = LAST_INSERT_ID();
END //
CREATE OR REPLACE PROCEDURE OnlineInfoUpdateCommand(pID INT) SELECT * FROM ONLINE_INFO WHERE ID = pID //
CREATE OR REPLACE PROCEDURE OnlineInfoDeleteCommand(pID INT) DELETE FROM ONLINE_INFO WHERE ID = pID //
DELIMITER ;
